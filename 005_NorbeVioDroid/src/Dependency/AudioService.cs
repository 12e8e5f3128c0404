/*
 * Plays one background track at a time through Android's MediaPlayer, either a sound from the
 * app's assets or the device's default alarm tone. Every play call stops the current player and
 * builds a new one that takes the stored volume and looping choice. A flag turns away a play call
 * made while another is still being set up.
 */
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Media;
using NorbeVio.Core.Services.Device;
using Xamarin.Forms;
using Application = Android.App.Application;

[assembly: Dependency(typeof(NorbeVio.Droid.Dependency.AudioService))]
namespace NorbeVio.Droid.Dependency
{
    public class AudioService : IAudioService
    {
        private float _backgroundMusicVolume = 0.5f;
        
        public string SoundPath { get; set; } = "Sounds";
        
        public float BackgroundMusicVolume
        {
            get => _backgroundMusicVolume;
            set
            {
                _backgroundMusicVolume = value;
                // Applies the level to the current player at once; before the first play there is
                // no player, and PlayBackgroundMusic applies the stored value later.
                _backgroundMusic?.SetVolume(_backgroundMusicVolume, _backgroundMusicVolume);
            }
        }

        bool _backgroundMusicLoading;
        MediaPlayer _backgroundMusic;

        public Task PlayBackgroundMusic(string fileName = null, bool isLooping = true)
        {
            // A call made while another is setting up returns false without touching the player;
            // the finally block clears the flag even when setup throws, and that exception still
            // reaches the caller.
            if (_backgroundMusicLoading)
            {
                return Task.FromResult(false);
            }

            _backgroundMusicLoading = true;
            try
            {

            _backgroundMusic?.Stop();
            _backgroundMusic = new MediaPlayer();
            _backgroundMusic.SetVolume(BackgroundMusicVolume, BackgroundMusicVolume);
            _backgroundMusic.Looping = isLooping;

            // Names resolve under SoundPath in the APK assets, so "theme.mp3" opens
            // "Sounds/theme.mp3".
            if (!string.IsNullOrEmpty(fileName))
            {
                AssetFileDescriptor assetDescriptor = Application.Context.Assets.OpenFd(Path.Combine(SoundPath, fileName));
                _backgroundMusic.SetDataSource(assetDescriptor.FileDescriptor, assetDescriptor.StartOffset, assetDescriptor.Length);
            }
            else
            {
                var defaultDataSourceUri = RingtoneManager.GetDefaultUri(RingtoneType.Alarm);
                _backgroundMusic.SetDataSource(Application.Context, defaultDataSourceUri);
            }
            _backgroundMusic.Prepare();
            _backgroundMusic.Start();
            }
            finally
            {
                _backgroundMusicLoading = false;
            }

            return Task.FromResult(true);
        }
        public void StopBackgroundMusic() => _backgroundMusic?.Stop();
    }
}
