/*
 * Keeps a single persistent Player across scene loads, loads its PlayerData on the first Awake and
 * saves it when that instance is destroyed.
 */
using UnityEngine;

namespace Scrpts.Game_Level
{
	public class Player : MonoBehaviour
	{
		public static Player Instance;
		public PlayerData Data;

		private void Awake()
		{
			if (Instance != null)
			{
				Destroy(gameObject);
				return;
			}

			DontDestroyOnLoad(gameObject);
			Instance = this;
			Data = new PlayerData(); 

			PlayerHandler.ReadData(Data, out Data);	
		}

		private void OnDestroy()
		{
			if (Instance == this)
			{
				Instance = null;
				PlayerHandler.SaveData(Data);
			}
		}
	}
}
