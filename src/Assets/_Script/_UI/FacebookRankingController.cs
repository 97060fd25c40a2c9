/*
 * Builds a list of Facebook friend score buttons when the game enters the facebookList state, and
 * destroys them on missionReport or when the player is not logged in. Scores arrive through
 * FBLeaderboardController.OnScoresGet and profile pictures through OnThumbnailGet. Pictures are
 * matched to buttons by Facebook id through _facebookUserMap. _scoreInfo keeps the score list in
 * the same order as _go_GenedBtn, so a reset can find each button's id by index. Login callbacks
 * only show the loading label again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Muneris.Unity;
using Muneris.Facebook;
using Muneris;

public class FacebookRankingController : MonoBehaviour, IMunerisCallback,IFacebookSessionCallback  {

	public GameObject facebookLoginBtn;	
	public Transform facebookBtnGenTran;
	public GameObject go_FacebookBtn;
	public UIDraggableCamera uiDragCam;
	public Material userMaterial;
	public TweenColor tc_Loading;
	public UILabel uiLabel_Loading;	
	public float btnDistance = -125f;
	
	/// <summary>
	/// Each button owns a material instanced for it; resetFBFDScore destroys that material along
	/// with the button.
	/// </summary>
	List<GameObject> _go_GenedBtn = new List<GameObject>();
	Dictionary<string,FacebookBtnInfo> _facebookUserMap = new Dictionary<string, FacebookBtnInfo>();
	List<FBLeaderboardController.ScoreInfo> _scoreInfo = new List<FBLeaderboardController.ScoreInfo>();
    string currentPlayerBtnBgName = "UI_icon_v2";
    string friendBtnBgName = "UI_icon_v";
	void Awake () {
		addListener();
		Muneris.Muneris.AddCallback(this, new string[0]);	
	}

	void OnDestroy(){
		removeListener();	
		Muneris.Muneris.RemoveCallback(this);
	}

	void Init(){
		// The login button shows only while logged out; when logged in, scores are requested and
		// the loading label starts.
		facebookLoginBtn.SetActiveRecursively(!MunerisController.GetInstance().IsFacebookLoggedIn());
		uiLabel_Loading.enabled = false;	
		if(MunerisController.GetInstance().IsFacebookLoggedIn()){
			FBLeaderboardController.GetInstance().getScores();
			loadingLeaderBoard();
		}
		else {
			resetFBFDScore();	
		}
	}
	
	void addListener(){
		FBLeaderboardController.OnScoresGet += onScoreGet;
		FBLeaderboardController.OnThumbnailGet += onThmubnailGet;
		GameController.OnGameStateChanged += onGameStateChanged;
	}
	
	void removeListener(){
		FBLeaderboardController.OnScoresGet -= onScoreGet;
		FBLeaderboardController.OnThumbnailGet -= onThmubnailGet;
		GameController.OnGameStateChanged -= onGameStateChanged;
	}
	
	void onGameStateChanged (GameController.gameState oldState, GameController.gameState newState)
	{
		if( newState == GameController.gameState.facebookList){
			Init();	
		}else if(newState == GameController.gameState.missionReport){
			resetFBFDScore();	
		}
	}
	
	void onScoreGet (List<FBLeaderboardController.ScoreInfo> ls)
	{	
		if(GameController.GetCurrentGameState() != GameController.gameState.facebookList){
			return;	
		}
		// Once buttons exist, further score deliveries are ignored until a reset, so a repeated
		// delivery cannot stack duplicate rows.
		if(_go_GenedBtn.Count > 0){
			return;	
		}
		facebookLoginBtn.SetActiveRecursively(!MunerisController.GetInstance().IsFacebookLoggedIn());
		genFacebookFdScore(ls);
	}

	void onThmubnailGet (string id, Texture t)
	{
		placeTexture(id,t);
	}

	public void OnFacebookLogin(FacebookSessionException exception){
		if(exception == null){
			loadingLeaderBoard();
		}
	}
	
	public void OnFacebookLogout(FacebookSessionException exception){
	}
	
	public void OnFacebookLogin(){
		loadingLeaderBoard();
	}
	
	public void OnFacebookLogout(){
	}
	
	public void OnFacebookCancelLogin () {
	}
	
	public void OnFacebookSessionFail (System.Exception e) {
	}
	
	void genFacebookFdScore(List<FBLeaderboardController.ScoreInfo> ls) {
		_scoreInfo = ls;
		for(int x = 0 ; x < ls.Count ; x ++ ){
			_go_GenedBtn.Add( (GameObject)Instantiate(go_FacebookBtn));
			_go_GenedBtn[x].transform.parent = facebookBtnGenTran;
			// Rows stack by btnDistance: with -125, the third entry (x = 2) sits at y = -250 and
			// shows rank 3.
			_go_GenedBtn[x].transform.localPosition = new Vector3(0,x * btnDistance,0);
			_go_GenedBtn[x].transform.localScale = new Vector3(1f,1f,1f);
			FacebookBtnInfo fbInfo = _go_GenedBtn[x].GetComponent<FacebookBtnInfo>();
			UIDragCamera dragCam = _go_GenedBtn[x].GetComponent<UIDragCamera>();
            dragCam.draggableCamera = uiDragCam;
			fbInfo.uiLabel_Score.text = ls[x].score;
			fbInfo.uiLabel_UserName.text = ls[x].name;
            fbInfo.uiLabel_Rank.text = (x+1).ToString();
            // A separate material per button lets each picture set its own texture without
            // changing the others.
            Material userM = Instantiate(userMaterial) as Material;
            fbInfo.uiTexture_UserPic.material = userM;
			fbInfo.uiss_BackGround.spriteName = FBLeaderboardController.GetInstance().isCurrentPlayer(ls[x].fbID) ? currentPlayerBtnBgName : friendBtnBgName;
			// When an id appears twice, only its first button is mapped and receives the picture.
			if(_facebookUserMap.ContainsKey(ls[x].fbID) == false){
				_facebookUserMap.Add(ls[x].fbID,fbInfo);	
			}
		}
	}
	
	void placeTexture (string s , Texture t){
		// Pictures for ids with no button are dropped.
		if(_facebookUserMap.ContainsKey(s)){
			_facebookUserMap[s].uiTexture_UserPic.gameObject.SetActive(true);
			_facebookUserMap[s].uiTexture_UserPic.mainTexture = t;
		}
	}
	
	void resetFBFDScore(){
		// Walks backward so RemoveAt leaves lower indices valid; it relies on _scoreInfo having at
		// least as many entries as buttons, in the same order.
		for( int x = _go_GenedBtn.Count - 1 ; x >= 0 ; x -- ){
			Destroy(_go_GenedBtn[x].GetComponent<FacebookBtnInfo>().uiTexture_UserPic.material);
			Destroy(_go_GenedBtn[x]);
			_go_GenedBtn.RemoveAt(x);
			if(_facebookUserMap.ContainsKey(_scoreInfo[x].fbID)){
				_facebookUserMap.Remove(_scoreInfo[x].fbID);	
			}
		}
		_scoreInfo = new List<FBLeaderboardController.ScoreInfo> ();
	}
	
	public void loadingLeaderBoard(){
		// The fade runs only when the label's object is active; the label is made opaque white and
		// its tween restarts from the beginning.
		if(uiLabel_Loading.gameObject.active == false){
			return;	
		}
		
		uiLabel_Loading.enabled = true;
		uiLabel_Loading.color = new Color(1f,1f,1f,1f);
		tc_Loading.Reset();
		tc_Loading.Play(true);	
	}	
}
