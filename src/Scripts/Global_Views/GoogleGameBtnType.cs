// What a Google Play Game Services button opens.
public enum GoogleGameBtnType { Achievement, LeaderBoard }
