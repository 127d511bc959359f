using UnityEngine;

[ExecuteInEditMode]
public class AdsSprite : MonoBehaviour {
    public bool square = false;
    public PluginProps.AdUserPos position;

    

    public void OnEnable()
    {
        if (!PluginScript.Instance.pub)
        {
            gameObject.SetActive(false);
        }
        float width = square ? 300 : (Utils.isTablet ? 1024 : 320);
        float height = square ? 250 : (Utils.isTablet ? 90 : 50);
        UIWidget sprite = GetComponent<UIWidget>();

        
        float activeHeight = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>().activeHeight;
        float dpi = (Screen.dpi != 0) ? Screen.dpi: 160;
        float pubDpi = (Screen.dpi != 0) ? Screen.dpi : 160;
        #if UNITY_ANDROID && !UNITY_EDITOR
		dpi = AndroidPlugin.Core.dpi(160);
		pubDpi = AndroidPlugin.Core.dpi(160);
        #endif

        float ratio = (activeHeight / (float)Screen.height);
        sprite.width = Mathf.CeilToInt((width * dpi / 160) * ratio);
        sprite.height = Mathf.CeilToInt((height * pubDpi / 160) * ratio);

        float activeWidth = Screen.width * ratio;      
        switch (position)
        {
            case PluginProps.AdUserPos.TOPLEFT:
            case PluginProps.AdUserPos.TOPRIGHT:
            case PluginProps.AdUserPos.BOTTOMLEFT:
            case PluginProps.AdUserPos.BOTTOMRIGHT:
            case PluginProps.AdUserPos.TOP:
            case PluginProps.AdUserPos.BOTTOM:
                sprite.height += 10;
                break;
            case PluginProps.AdUserPos.LEFT:
            case PluginProps.AdUserPos.RIGHT:
            case PluginProps.AdUserPos.CENTER:
                sprite.height += 20;
                break;
        }
        switch (position)
        {
            case PluginProps.AdUserPos.TOPLEFT:
            case PluginProps.AdUserPos.TOPRIGHT:
            case PluginProps.AdUserPos.BOTTOMLEFT:
            case PluginProps.AdUserPos.BOTTOMRIGHT:
            case PluginProps.AdUserPos.LEFT:
            case PluginProps.AdUserPos.RIGHT:
                sprite.width += 10;
                break;
            case PluginProps.AdUserPos.TOP:
            case PluginProps.AdUserPos.BOTTOM:
            case PluginProps.AdUserPos.CENTER:
                sprite.width += 20;
                break;
        }


        switch (position)
        {
            case PluginProps.AdUserPos.TOPLEFT:
                sprite.pivot = UIWidget.Pivot.TopLeft;
                transform.localPosition = new Vector3(-activeWidth / 2, activeHeight / 2, 0);
                break;
            case PluginProps.AdUserPos.TOP:
                sprite.pivot = UIWidget.Pivot.Top;
                transform.localPosition = new Vector3(0f, activeHeight / 2, 0);
                break;
            case PluginProps.AdUserPos.TOPRIGHT:
                sprite.pivot = UIWidget.Pivot.TopRight;
                transform.localPosition = new Vector3(activeWidth / 2, activeHeight / 2, 0);
                break;
            case PluginProps.AdUserPos.LEFT:
                sprite.pivot = UIWidget.Pivot.Left;
                transform.localPosition = new Vector3(-activeWidth / 2, 0, 0);
                break;
            case PluginProps.AdUserPos.CENTER:
                sprite.pivot = UIWidget.Pivot.Center;
                transform.localPosition = new Vector3(0f, 0f, 0);
                break;
            case PluginProps.AdUserPos.RIGHT:
                sprite.pivot = UIWidget.Pivot.Right;
                transform.localPosition = new Vector3(activeWidth / 2, 0, 0);
                break;
            case PluginProps.AdUserPos.BOTTOMLEFT:
                sprite.pivot = UIWidget.Pivot.BottomLeft;
                transform.localPosition = new Vector3(-activeWidth / 2, -activeHeight / 2, 0);
                break;
            case PluginProps.AdUserPos.BOTTOM:
                sprite.pivot = UIWidget.Pivot.Bottom;
                transform.localPosition = new Vector3(0f, -activeHeight / 2, 0);
                break;
            case PluginProps.AdUserPos.BOTTOMRIGHT:
                sprite.pivot = UIWidget.Pivot.BottomRight;
                transform.localPosition = new Vector3(activeWidth / 2, -activeHeight / 2, 0);
                break;
        }
        transform.localScale = Vector3.one;
    }
}
