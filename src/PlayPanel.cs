/*
 * Home-menu panel that appears and disappears by toggling its GameObject, with no animation. Its
 * quit-confirmation buttons either quit the application or return to the Home stage.
 */
using UnityEngine;

public class PlayPanel : Stage
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void Show(bool doAlpha = false)
    {
        gameObject.SetActive(true);
    }

    public override void Hide(Stage next, bool doAlpha = false)
    {
        gameObject.SetActive(false);
        if (next != null)
        {
            next.Show(false);
        }
    }

    public void Btn_OtherGame_Pressed()
    {
    }

    public void Btn_Quit_Yes_Pressed()
    {
        Application.Quit();
    }

    public void Btn_Quit_No_Pressed()
    {
        MenuManager.Instance.Show(MenuManager.enumMenuStage.Home);
    }


}
