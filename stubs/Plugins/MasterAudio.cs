// Stand-in for Master Audio (Dark Tonic): plays nothing, records what the scripts ask it to play.
using System.Collections;
using System.Collections.Generic;

namespace DarkTonic.MasterAudio
{
	public class AudioEventGroup { }

	public class MasterAudio
	{
		// "sound NAME" and "playlist NAME", in call order; the host and tests read it.
		public static List<string> Played = new List<string>();
		public static float MasterVolumeLevel { get; set; } = 1f;
		public static float PlaylistMasterVolume { get; set; } = 1f;

		public static List<string> TakePlayed() {
			var played = Played;
			Played = new List<string>();
			return played;
		}

		public static bool PlaySoundAndForget(string sType, float volumePercentage = 1, float? pitch = null, float delaySoundTime = 0, string variationName = null) {
			Played.Add("sound " + sType);
			return true;
		}

		public static IEnumerator PlaySoundAndWaitUntilFinished(string sType, float volumePercentage = 1) {
			PlaySoundAndForget(sType, volumePercentage);
			yield break;
		}

		public static void ChangePlaylistByName(string playlistName, bool playFirstClip = true) {
			Played.Add("playlist " + playlistName);
		}
	}
}
