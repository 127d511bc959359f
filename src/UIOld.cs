/*
 * Works out once the UI's virtual width and height and the UI-to-screen ratio from
 * UIRoot.activeHeight; each property calls Init before it returns its value.
 */
using UnityEngine;

public static class UIOld {

	static float r;
	static int sw, sh, w, h;
	public static Vector2 size;
	public static Vector2 screen_size;
	public static float ratio { get { Init(); return r; } }
	public static int width { get { Init(); return w; } }
	public static int height { get { Init(); return h; } }

	static bool isInit = false;

	public static void Init()
	{
		if(isInit)
			return;
		// Set before measuring, so the sizes are computed only once per run and later resolution
		// changes are not picked up.
		isInit = true;

		int cw = Screen.width, ch = Screen.height;
		
		if (sw == cw && sh == ch)
			return;
		
		sw = cw;
		sh = ch;
		float height = GameObject.FindObjectOfType<UIRoot>().activeHeight;
		// For example, a 1920x1080 screen with activeHeight 720 gives tw 1.5, width 1280, height
		// 720 and ratio 720/1080, about 0.667.
		float tw = sh / height;
		float width = (int)Mathf.Ceil(sw / tw);
		w = (int)width;
		h = (int)height;
		r = (float)h / (float)sh;
		size = new Vector2(w, h);
		screen_size = new Vector2(sw, sh);
	}
}
