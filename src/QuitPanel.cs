/*
 * Quit confirmation panel that is shown and hidden by plain activation, with Hide then showing the
 * next stage using the same doAlpha. Yes quits the application. No shows the menu's Home stage
 * without alpha.
 */
using UnityEngine;
using System.Collections;

public class QuitPanel : Stage
{

    // Use this for initialization
    void Start()
    {
	
    }
	
    // Update is called once per frame
    void Update()
    {
	
    }

    public override void Show(bool doAlpha)
    {
        gameObject.SetActive(true);
    }

    public override void Hide(Stage next, bool doAlpha)
    {
        gameObject.SetActive(false);

        if (next != null)
        {
            next.Show(doAlpha);
        }
    }

    /// <summary>
    /// Deactivates the panel half a second after being started as a coroutine.
    /// </summary>
    public IEnumerator realhide()
    {
        yield return new WaitForSeconds(0.5f);

        gameObject.SetActive(false);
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
        MenuManager.Instance.Show(MenuManager.enumMenuStage.Home, false);
    }
}
