/*
 * Holds the labels, texture and sprite that show a user's name, score, rank, picture and
 * background.
 */
using UnityEngine;

public 
class FacebookBtnInfo : MonoBehaviour
{
	public UILabel uiLabel_UserName;
	public UILabel uiLabel_Score;
    public UILabel uiLabel_Rank;
    public UITexture uiTexture_UserPic;
    public UISlicedSprite uiss_BackGround;
}
