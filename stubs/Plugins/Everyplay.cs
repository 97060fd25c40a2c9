// Stand-in of the Everyplay SDK: recording is not supported here; nothing is recorded, uploaded or shown.
using UnityEngine;

public class Everyplay
{
	public delegate void UploadDidStartDelegate(int videoId);
	public delegate void UploadDidProgressDelegate(int videoId, float progress);
	public delegate void UploadDidCompleteDelegate(int videoId);
	public delegate void WasClosedDelegate();
	public delegate void ReadyForRecordingDelegate(bool enabled);
	public delegate void RecordingStartedDelegate();
	public delegate void RecordingStoppedDelegate();

	public static readonly Everyplay SharedInstance = new Everyplay();

	/// <summary>
	/// None of these events is ever raised here, while the SDK raises them as recordings and
	/// uploads progress.
	/// </summary>
	public event UploadDidStartDelegate UploadDidStart;
	public event UploadDidProgressDelegate UploadDidProgress;
	public event UploadDidCompleteDelegate UploadDidComplete;
	public event WasClosedDelegate WasClosed;
	public event ReadyForRecordingDelegate ReadyForRecording;
	public event RecordingStartedDelegate RecordingStarted;
	public event RecordingStoppedDelegate RecordingStopped;

	public bool IsRecordingSupported()
	{
		return false;
	}

	public bool IsRecording()
	{
		return false;
	}

	public bool IsPaused()
	{
		return false;
	}

	public void StartRecording()
	{
	}

	public void StopRecording()
	{
	}

	public void PauseRecording()
	{
	}

	public void ResumeRecording()
	{
	}

	public void SetMetadata(string key, object value)
	{
	}

	public void PlayLastRecording()
	{
		Debug.Log("Everyplay: no recording to play");
	}

	public void Show()
	{
		Debug.Log("Everyplay: not available");
	}
}
