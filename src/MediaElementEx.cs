/*
 * Wraps MediaElement's Play, Pause, Stop and Close so that each also records the command in
 * MediaPlayState, which starts as close. Calling the base methods directly leaves the state
 * unchanged.
 */
using System.Windows.Controls;

namespace eltaLix
{
    class MediaElementEx : MediaElement
    {
        PlayState mediaPlayState = PlayState.close;
        public PlayState MediaPlayState { get { return mediaPlayState; } }
        public void PlayEx() { this.Play(); mediaPlayState = PlayState.play; }
        public void PauseEx() { this.Pause(); mediaPlayState = PlayState.pause; }
        public void StopEx() { this.Stop(); mediaPlayState = PlayState.stop; }
        public void CloseEx() { this.Close(); mediaPlayState = PlayState.close; }
    }
}
