/*
 * Keeps the player's life count and its maximum, both stored in Values, and writes them as
 * "current/max" to every label in lifeLabels after each change. Losing a life from a full count
 * stamps LifeUsedLocalTimestamp. Update then adds lives as whole recharge intervals pass since
 * that stamp, and the interval is halved when LifeboostUnlocked is set. Other code reaches the
 * single registered instance through Instance. Start fills the labels, first initialising the
 * stored prefs if they were not yet set up.
 */
using UnityEngine;
using System.Collections.Generic;

public class LifeManager : MonoBehaviour 
{
    private static LifeManager instance;

    public List<UILabel> lifeLabels;

    private LifeManager()
    {
    }

    public static LifeManager Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        // A second copy destroys its own GameObject, so the first registered instance stays in
        // Instance.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            Destroy(this);
        }
        else
        {
            instance = this;
        }
    }

	public int GetLifeNumber() 
	{
        return Values.NumberOfLife.val;
	}

	public int GetMaxLifeNumber() 
	{
        return Values.MaxNumberOfLife.val;
	}

    public void GiveOneMaxLifeNumber() 
    {
        
        Values.MaxNumberOfLife.val++;
        // The maximum is capped at 8. GiveOneLife then adds a life and refreshes the labels, so
        // even at the cap the call still gives a life if one is missing.
        if (Values.MaxNumberOfLife.val > 8)
            Values.MaxNumberOfLife.val = 8;

        GiveOneLife();
    }

    public void RemoveOneLife()
    {
        // The recharge clock starts only when the count drops from full or has no stamp yet, so
        // further losses while already recharging keep the earlier stamp.
        if(Values.NumberOfLife.val == Values.MaxNumberOfLife.val || Values.LifeUsedLocalTimestamp.val == -1)
            Values.LifeUsedLocalTimestamp.val = Values.getTimeStamp();

        Values.NumberOfLife.val--;

        // The count never goes below zero, so a call at zero only refreshes the labels.
        if (Values.NumberOfLife.val < 0)
            Values.NumberOfLife.val = 0;

        foreach (UILabel label in lifeLabels)
        {
            label.text = Values.NumberOfLife.val + "/" + Values.MaxNumberOfLife.val;
        }
    }

    public void Refill()
    {
        // The timestamp is left as it is, and Update ignores it while the count equals the
        // maximum.
        Values.NumberOfLife.val = Values.MaxNumberOfLife.val;
        

        foreach (UILabel label in lifeLabels)
        {
            label.text = Values.NumberOfLife.val + "/" + Values.MaxNumberOfLife.val;
        }        
    }

    public void GiveOneLife()
    {
        Values.NumberOfLife.val++;

        if (Values.NumberOfLife.val > Values.MaxNumberOfLife.val)
            Values.NumberOfLife.val = Values.MaxNumberOfLife.val;

        foreach (UILabel label in lifeLabels)
        {
            label.text = Values.NumberOfLife.val + "/" + Values.MaxNumberOfLife.val;
        }
    }

    public void GiveManyLifes(int nb)
    {
        // nb is added as is, then clamped to the maximum; for example, 3 lives with a maximum of 5
        // and nb of 4 gives 5.
        Values.NumberOfLife.val += nb;

        if (Values.NumberOfLife.val > Values.MaxNumberOfLife.val)
            Values.NumberOfLife.val = Values.MaxNumberOfLife.val;

        foreach (UILabel label in lifeLabels)
        {
            label.text = Values.NumberOfLife.val + "/" + Values.MaxNumberOfLife.val;
        }
    }

	// Use this for initialization
	void Start () 
	{
        if (!Values.playerPrefInit)
            Values.InitPlayerPrefs();

        foreach (UILabel label in lifeLabels)
        {
            label.text = Values.NumberOfLife.val + "/" + Values.MaxNumberOfLife.val;
        }
	}
	
	// Update is called once per frame
	void Update () 
	{
        // A stamp of -1 means no recharge clock is running.
        if (GetLifeNumber() < GetMaxLifeNumber() && Values.LifeUsedLocalTimestamp.val != -1) 
		{
            int timeDiff = Values.getTimeStamp() - Values.LifeUsedLocalTimestamp.val;

            float coef = 1f;
            if (Values.LifeboostUnlocked.val) {
                coef = 0.5f;
            }
	
            // Example: with a 600 second interval and the boost, the step is 300. A timeDiff of
            // 700 gives 700/300 = 2 lives, and the stamp moves to now, so the 100 seconds left
            // over count again from zero.
            if (timeDiff >= (int)((float)Values.SecondsForNewLife * coef))
            {
                int GiveNLive = timeDiff / (int)((float)Values.SecondsForNewLife * coef);
                GiveManyLifes(GiveNLive);
                Values.LifeUsedLocalTimestamp.val = Values.getTimeStamp();
            }
                
        }
	}

    public int GetRemainingTimeForLife() 
    {
        float coef = 1f;
        if (Values.LifeboostUnlocked.val) {
                coef = 0.5f;
            }
        
        // The result can be zero or negative once the interval has passed but Update has not yet
        // granted the life.
        int timeDiff = Values.getTimeStamp() - Values.LifeUsedLocalTimestamp.val;
        int lifeInterval = (int)((float)Values.SecondsForNewLife * coef);
        
        return lifeInterval - timeDiff;
    }

    public string GetRemainintTimeForLifeToString()
    {
        string ret = string.Empty;
        int sec = GetRemainingTimeForLife();
        // Example: 125 seconds gives "2 : 05", while 45 seconds gives only "45", because the
        // minutes part is left out when it is zero.
        int min = sec / 60;
        if (min > 0)
        {
            ret += min + " : ";
        }

        int secLeft = sec % 60;

        if (secLeft < 10)
        {
            ret += "0" + secLeft;
        }
        else
        {
            ret += string.Empty + secLeft;
        }


        return ret;
    }
}
