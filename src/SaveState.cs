/*
 * Groups typed settings over PlayerData under dotted keys. Each getter supplies a default when
 * nothing is stored: full volume, not purchased, and zero games played.
 */
using UnityEngine;

public static class SaveState
{
	public static class Options
	{
		private const string KEY_OPTIONS_MUSIC_VOLUME = "Options.MusicVolume";
		private const string KEY_OPTIONS_SFX_VOLUME = "Options.SFXVolume";
		
		public static float MusicVolume
		{
			get { return PlayerData.GetFloat(KEY_OPTIONS_MUSIC_VOLUME, 1.0f); }
			set
			{
				// Volumes are clamped to 0–1 before storing, so 1.5 is saved as 1.
				value = Mathf.Clamp01(value);
				PlayerData.SetFloat(KEY_OPTIONS_MUSIC_VOLUME, value);
			}
		}
		
		public static float SfxVolume
		{
			get { return PlayerData.GetFloat(KEY_OPTIONS_SFX_VOLUME, 1.0f); }
			set
			{
				value = Mathf.Clamp01(value);
				PlayerData.SetFloat(KEY_OPTIONS_SFX_VOLUME, value);
			}
		}
	}
	
	public static class Store
	{
		private const string KEY_STORE_PURCHASED_GAME = "Store.PurchasedGame";
		
		public static bool HasPurchasedGame
		{
			get { return PlayerData.GetBool(KEY_STORE_PURCHASED_GAME, false); }
			set { PlayerData.SetBool(KEY_STORE_PURCHASED_GAME, value); }
		}
	}
	
	public static class Stats
	{
		private const string KEY_GAMES_PLAYED = "Stats.GamesPlayed";
		
		/// <summary>
		/// Incremented by LockingMechanic and compared against its lock limit.
		/// </summary>
		public static int GamesPlayed
		{
			get { return PlayerData.GetInt(KEY_GAMES_PLAYED, 0); }
			set { PlayerData.SetInt(KEY_GAMES_PLAYED, value); }
		}
	}
}
