/*
 * The player's settings: language, volumes, cloud save, name tags and the mahjong game speed.
 * The games keep them in their saves (SaveData, MjSave).
 */
namespace SystemSettings
{
	public class SettingData
	{
		private static SettingData _instance;
		public static SettingData instance
		{
			get
			{
				if (_instance == null)
					_instance = new SettingData();
				return _instance;
			}
		}

		public string language = "en";
		public float sfxVolume = 1f;
		public float musicVolume = 1f;
		public int cloudSave = 1;
		public int nametag = 1;
		/// <summary>
		/// The mahjong game speed, 1 to 3.
		/// </summary>
		public float sensitivity = 1f;
	}

	public static class SoundSettings
	{
		public static void updateVolume()
		{
			updateVolume(SettingData.instance.sfxVolume, SettingData.instance.musicVolume);
		}

		/// <summary>
		/// Sets Master Audio's sound and music volumes, without storing them.
		/// </summary>
		public static void updateVolume(float sfxVolume, float musicVolume)
		{
			DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel = sfxVolume;
			DarkTonic.MasterAudio.MasterAudio.PlaylistMasterVolume = musicVolume;
		}
	}
}
