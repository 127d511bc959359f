using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
#if UNITY_EDITOR
using System.Linq;
using System;
#endif

public class AppOfTheDayItem
{
	public string Icon;
	public string PackageName;
	public string AppName;
	public string AppStoreID;
	public int Weight;
	public int WeightStart;
	public int WeightEnd;

	public AppOfTheDayItem(string icon, string packageName, string appName, string appStoreID, int weigth)
	{
		Icon = icon;
		PackageName = packageName;
		AppName = appName;
		AppStoreID = appStoreID;
		Weight = weigth;
	}
}

public class AppOfTheDayU5 : MonoBehaviour
{
	public List<AppOfTheDayItem> lstIOS;
	
	public static AppOfTheDayU5 Instance {
		get {
			return instance;
		}
	}

	#region Instance
	public AppOfTheDayItem currentAppOfDayIos;
	#endregion

	#region Members
	private static AppOfTheDayU5 instance;
	private string url = string.Empty;
	private string url2click = string.Empty;
	private string idAppOfDay = string.Empty;
	public bool succesLoad = false;
	public GameObject target;
	public string callback;
	private int getTryCount = 0;
	public AppOfTheDayTexture[] icons;
	#endregion

	private void Start()
	{
		if (!gameObject)
		{
			return;
		}

		AppOfTheDayReady("NOAPPOFDAY");
	}

	public void AppOfTheDayReady(string AppOfDayParams)
	{
		instance = this;
		if (AppOfDayParams == "NOAPPOFDAY")
		{
			StartCoroutine(askAppOfDayAgain());
		}
		else
		{
			var stringParam = AppOfDayParams.Split("§".ToCharArray());
			for (int i=0; i<stringParam.Length; i++)
			{
				Debug.Log("param " + i + " = " + stringParam[i]);
			}

			if (stringParam.Length == 4)
			{
				url = stringParam[1];
				idAppOfDay = stringParam[2];
				url2click = stringParam[3];
				StartCoroutine(loadAppOfTheDayIcon(url));
			}
		}
	}

	IEnumerator askAppOfDayAgain()
	{
		yield return new WaitForSeconds(1f);

		getTryCount++;
		if (getTryCount > 20)
		{
			getTryCount = 0;
		}
		else
		{
			AndroidPlugin.Zalrivia.sendAppOfTheDay();
		}
	}

	void getIcon(bool forceLocal)
	{
		getTryCount++;
		if (getTryCount > 2)
		{
			return;
		}

		if (succesLoad)
		{
			return;
		}

		if (instance != null && instance != this)
		{
			Destroy(this);
			return;
		}
		else
		{
			instance = this;
		}

		DontDestroyOnLoad(this);

		lstIOS = new List<AppOfTheDayItem>();
		if (System.IO.File.Exists(Application.persistentDataPath + "/appofdayios") && !forceLocal)
		{
			string readFile = File.ReadAllText(Application.persistentDataPath + "/appofdayios");
			string[] lines = readFile.Split("\n".ToCharArray());

			if (lines.Length < 3)
			{
				File.Delete(Application.persistentDataPath + "/appofdayios");
				getIcon(true);
				return;
			}



			for (int i=0; i<lines.Length; i++)
			{
				if (lines[i] != string.Empty)
				{
					string[] linesC = lines[i].Split(";".ToCharArray());
					int weight;
					if (linesC.Length == 5 && int.TryParse(linesC[4], out weight))
					{
						lstIOS.Add(new AppOfTheDayItem(linesC[3], linesC[0], linesC[1], linesC[2], weight));
					}
				}
			}

			if (lstIOS.Count == 0)
			{
				File.Delete(Application.persistentDataPath + "/appofdayios");
				getIcon(true);
				return;
			}
		}
		else
		{
			TextAsset txt = (TextAsset)Resources.Load("appofdayios", typeof(TextAsset));
			

			string[] lines = txt.text.Split("\n".ToCharArray());



			for (int i=0; i<lines.Length; i++)
			{
				if (lines[i] != string.Empty)
				{
					string[] linesC = lines[i].Split(";".ToCharArray());
					int weight;
					if (linesC.Length == 5 && int.TryParse(linesC[4], out weight))
					{
						lstIOS.Add(new AppOfTheDayItem(linesC[3], linesC[0], linesC[1], linesC[2], weight));
					}
				}
			}
		}



		var currentPackage = PluginScript.Instance.getPName();
		lstIOS = lstIOS.FindAll(x => x.PackageName != currentPackage);
		int totalWeight = 0;

		// Process Weight
		for (int i=0; i<lstIOS.Count; i++)
		{
			lstIOS[i].WeightStart = totalWeight;
			totalWeight += lstIOS[i].Weight;
			lstIOS[i].WeightEnd = totalWeight;
		}

		int hazard = UnityEngine.Random.Range(0, totalWeight) + 1;

		for (int i=0; i<lstIOS.Count; i++)
		{
			if (lstIOS[i].WeightStart <= hazard && lstIOS[i].WeightEnd >= hazard)
			{
				currentAppOfDayIos = lstIOS[i];
				break;
			}
		}

		// security
		if (currentAppOfDayIos == null)
		{
			Debug.LogWarning("App Of The Day Empty with Weight Method !");
			currentAppOfDayIos = lstIOS[UnityEngine.Random.Range(0, lstIOS.Count)];
		}

		StartCoroutine(loadAppOfTheDayIcon(currentAppOfDayIos.Icon));
		StartCoroutine(loadAppListFromWeb());
		succesLoad = true;
	}

	void OnEnable()
	{
		if (currentAppOfDayIos != null)
		{
			return;
		}

		getTryCount = 0;
		AppOfTheDayReady("NOAPPOFDAY");
	}

	public void Clicked()
	{
		if (url2click != string.Empty && url2click != "null")
		{
			AndroidPlugin.Zalrivia.logAppOfDayClick(idAppOfDay);
			Application.OpenURL(url2click);
		}
	}
	IEnumerator loadAppListFromWeb()
	{
		WWW www = new WWW("https://api.appcatalog.example/ios/appofdayios.txt");
		yield return www;

		if (www.error == null)
		{
			var txt = www.text;
			System.IO.File.WriteAllText(Application.persistentDataPath + "/appofdayios", txt);
		}
	}

	IEnumerator loadAppOfTheDayIcon(string url)
	{
		WWW www = new WWW(url);
		yield return www;

		if (www.error == null)
		{
			if (icons.Length == 0)
			{
				icons = AppOfTheDayTexture.FindObjectsOfType<AppOfTheDayTexture>();
			}

			foreach (AppOfTheDayTexture t in icons)
			{
				t.SetTexture(www.texture);
			}

			if (target != null && !string.IsNullOrEmpty(callback))
			{
				target.SendMessage(callback, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
