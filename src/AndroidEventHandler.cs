/*
 * Receives ad and game services callbacks from the Android plugin by overriding EventHandler.
 * Every override here has an empty body, so interstitial, achievement, leaderboard, sign-in and
 * saved-state events, state conflicts included, are accepted and ignored.
 */
using System.Collections.Generic;

using AndroidPlugin;
using static AndroidPlugin.GameServices.Leaderboards;
using static AndroidPlugin.GameServices.Achievements;

public class AndroidEventHandler : AndroidPlugin.EventHandler
{
	public override void Adskit_onInterstitialAdClosed(int index)
	{
	}

    public override void Adskit_onInterstitialAdLoaded(int index) {
       
    }

	public override void GameServices_onAchievementsLoaded(int statusCode, List<Achievement> data)
	{
	}

	public override void GameServices_onLeaderboardsScoresLoaded(int statusCode, List<Score> scores)
	{
	}

	public override void GameServices_onSignInSucceeded()
	{
	}

	public override void GameServices_onSignInFailed()
	{
	}

	public override void GameServices_onSignInCanceled()
	{
	}

	public override void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data)
	{
	}

	public override void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData)
	{
	}
	
}
