/*
 * Callbacks raised when a video finishes, errors or is touched.
 */
using UnityEngine;

public interface IMediaPlayerCallback
{
    void onVideoFinish(string data);
    void onVideoError(string data);
    void onVideoTouch();
}
