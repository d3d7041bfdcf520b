/*
 * Contract for a video player that takes a name, URL and screen bounds in Initialize, then plays,
 * pauses, releases, shows dialogs and sets full screen or looping.
 */
using UnityEngine;

public interface IMediaPlayer
{
    void Initialize(string name, string url, float top, float left, float botton, float right);

    void Play();

    void Pause();

    void Release();

    void ShowDialog(string title, string message, string positiveButtonTitle, string negativeButtonTitle);

    void SetFullScreen(bool fullScreen);

    void SetLoop(bool loop);
}
