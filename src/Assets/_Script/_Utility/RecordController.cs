/*
 * Records gameplay with Everyplay around each run and offers an upload button after a high score.
 * OnPrepareRun stops any running recording and starts a new one after 0.1 s. Entering gameOver
 * shows the button when the score equals the stored highest score and a recording has started.
 * Entering missionReport or opening stops the recording after 1 s and attaches coins and score.
 * Everyplay callbacks keep _isUploading and _isRecording current, and PlayerData.isEveryPlayOn,
 * which the checkbox sets through OnActivate, gates all of this.
 */
using UnityEngine;
using System.Collections;

public
class RecordController : MonoBehaviour 
{
    bool _isUploading;
    bool _isRecording;
    public GameObject uploadButton;
    public UICheckbox optionCheckbox;

    void Awake()
    {
        // These subscriptions are removed in OnDestroy; removing a new delegate instance works
        // because delegate equality compares target and method.
        GameController.OnPrepareRun += new System.Action(onPrepareRun);
        GameController.OnGameStateChanged += new System.Action<GameController.gameState,GameController.gameState>(HandleOnGameStateChanged);
        Everyplay.SharedInstance.UploadDidStart += delegate(int videoId){
            _isUploading = true;
            Debug.Log("Start Upload: "+videoId.ToString());        
        };
        Everyplay.UploadDidProgressDelegate onUploadProgress = delegate(int videoId, float progress) {
            Debug.Log("Uploading: "+videoId.ToString()+" - "+(progress*100f)+"%");
        };
        Everyplay.SharedInstance.UploadDidProgress += onUploadProgress;
        Everyplay.SharedInstance.UploadDidComplete += delegate(int videoId){
            _isUploading = false;
            Debug.Log("Complete Upload: "+videoId.ToString());    
        };
        Everyplay.WasClosedDelegate onClosed = delegate() {
            Debug.Log("Closed");
        };
        Everyplay.SharedInstance.WasClosed += onClosed;
        Everyplay.ReadyForRecordingDelegate onReadyForRecording = delegate(bool granted) {
            Debug.Log("Ready: "+granted.ToString());
        };
        Everyplay.SharedInstance.ReadyForRecording += onReadyForRecording;
        Everyplay.SharedInstance.RecordingStarted += delegate() {
            // A recording that starts during an upload is not counted, so it cannot make the
            // upload button appear.
            if(!_isUploading)
                _isRecording = true;
            Debug.Log("Record Start");
        };
        Everyplay.RecordingStoppedDelegate onRecordingStopped = delegate() {
            Debug.Log("Record Stop");
        };
        Everyplay.SharedInstance.RecordingStopped += onRecordingStopped;
        if(optionCheckbox != null){
            // The checkbox starts out showing the saved setting.
            optionCheckbox.isChecked = PlayerData.isEveryPlayOn;
        }
    }

    void Start(){
        if(uploadButton != null)
            uploadButton.SetActive(false);
    }
    void OnDestroy(){
         GameController.OnPrepareRun -= new System.Action(onPrepareRun);
        GameController.OnGameStateChanged -= new System.Action<GameController.gameState,GameController.gameState>(HandleOnGameStateChanged);
    }

    void onPrepareRun()
    {
        if(PlayerData.isEveryPlayOn){
            // Clears the flag from the previous run; the RecordingStarted callback sets it again.
            _isRecording = false;
            if(uploadButton!=null)uploadButton.SetActive(false);

            if (Everyplay.SharedInstance.IsRecording()){
                Everyplay.SharedInstance.StopRecording();
            }

            StartCoroutine(startRecord());
        
        }
    }
    
    void HandleOnGameStateChanged (GameController.gameState arg1, GameController.gameState arg2)
    {
        if(PlayerData.isEveryPlayOn){
            if(arg2 == GameController.gameState.gameOver) {
                Debug.Log("arg2 == GameController.gameState.gameOver");
                // Shows the button only when the current score equals the stored highest score.
                if(PlayerData.highestScore == GameController.GetInstance().currentScore){
                    // this score is a hightscore
                    // request user to uploding
                    showUploadButton();
                }
            }

            // Stops the recording whenever play returns to the report or opening screen.
            if(arg2 == GameController.gameState.missionReport ||arg2 == GameController.gameState.opening){
                StartCoroutine(stopRecord());
            }
        }else{
            // With Everyplay switched off, the button is hidden on every state change.
            uploadButton.SetActive(false);
        }
    }

    void OnApplicationPause (bool b)
    {
        Debug.Log("OnApplicationPause: "+b);
        // Recording is paused when the app pauses and resumed only if it was paused, so a stopped
        // recording stays stopped.
        if(b){
            if(Everyplay.SharedInstance.IsRecording()){
                Debug.Log("IsRecording + PauseRecording");
                Everyplay.SharedInstance.PauseRecording();
            }    
            
        }else{
            if(Everyplay.SharedInstance.IsPaused()){
                Debug.Log("IsPaused + ResumeRecording");
                Everyplay.SharedInstance.ResumeRecording();
            }    
        }
    }

    public IEnumerator startRecord()
    {
        // The 0.1 s wait comes after the StopRecording call in onPrepareRun, so the new recording
        // starts a little later.
        yield return new WaitForSeconds(0.1f);
        if (Everyplay.SharedInstance.IsRecordingSupported())
        {
            Debug.Log("IsRecordingSupported + Start");
            Everyplay.SharedInstance.StartRecording();
        }
    }

    public IEnumerator stopRecord()
    {
        // The 1 s wait lets the recording run on briefly before it stops; coins and score are
        // attached only if a recording was running.
        yield return new WaitForSeconds(1.0f);
        if (Everyplay.SharedInstance.IsRecording())
        {
            Debug.Log("IsRecording + Stop");
            Everyplay.SharedInstance.StopRecording();

            // current score
            Everyplay.SharedInstance.SetMetadata("Coins",GameController.GetInstance().currentCoins);
            Everyplay.SharedInstance.SetMetadata("Score",GameController.GetInstance().currentScore);
        }
    }

    void gameOverTweeningFinish () 
    {
        Debug.Log("gameOverTweeningFinish");    
        // Stops the recording only if the game is still in gameOver when this is called.
        if (GameController.GetCurrentGameState () == GameController.gameState.gameOver) {
            Debug.Log("gameOver State");   
            StartCoroutine(stopRecord());
        }

    }
    
    void replayRecord()
    {
        if (Everyplay.SharedInstance.IsRecordingSupported())
        {
            Everyplay.SharedInstance.PlayLastRecording();
        }
    }

    void showUploadButton()
    {
        // Without a counted recording there is nothing to upload, so the button stays as it is.
        if(_isRecording){
            Debug.Log(_isRecording);
            if(uploadButton != null){
                if(PlayerData.isEveryPlayOn){
                    uploadButton.SetActive(true);
                    if(uploadButton.GetComponent<TweenScale>() != null) uploadButton.GetComponent<TweenScale>().Play(true);
                }else{
                    uploadButton.SetActive(false);
                }
            }
        }
    }

    void browseVideo()
    {
        Everyplay.SharedInstance.Show();
    }

    void OnActivate (bool mChecked)
    {
        // Saves the checkbox state as the Everyplay on/off setting.
        PlayerData.isEveryPlayOn = mChecked;
    }
    

}
