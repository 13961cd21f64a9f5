/*
 * A plain data holder for one player's series level, high score, played count and correction
 * setting, exposed through get/set properties.
 */
using UnityEngine;

public class PlayerProgress{

	private int serieLvl;
	private int highScore;
	private int hasPlayed;
	private bool withCorrection;

	public bool WithCorrection{
		get { return withCorrection;}
		set { withCorrection = value;}
	}
		
	public int HasPlayed{
		get { return hasPlayed;}
		set { hasPlayed = value;}
	}

	public int SerieLvl{
		get { return serieLvl;}
		set { serieLvl = value;}
	}

	public int HighScore{
		get { return highScore;}
		set { highScore = value;}
	}

}
