/*
 * Declares background music control: a settable volume, plus starting and stopping playback.
 */
using System.Threading.Tasks;

namespace NorbeVio.Core.Services.Device
{
	public interface IAudioService
	{
		float BackgroundMusicVolume { get; set; }

		/// <summary>
		/// When called with no arguments, the file name is null and looping is on.
		/// </summary>
		Task PlayBackgroundMusic(string fileName = null, bool isLooping = true);

		void StopBackgroundMusic();
	}
}
