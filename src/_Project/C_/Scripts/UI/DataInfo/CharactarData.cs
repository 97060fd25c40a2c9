// The upgrade levels saved for one character.
[System.Serializable]
public class CharactarData {
	/// <summary>
	/// These are public fields of a Serializable class, so serializers can store each level.
	/// </summary>
	public int helmetLv;
	public int bootsLv;
	public int shieldLv;
}
