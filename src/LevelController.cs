/*
 * A level-map marker that judges whether its level can be opened and hands that judgement, with a
 * text of what is missing, to the "Levels" LevelLoader. Levels 1 to 11 open once the previous
 * level is marked played. Bonus levels open once the edelweiss, apple and expert-time totals each
 * reach the marker's goals. The first time an open bonus level is loaded, its unlock effect plays
 * once, and a key such as "bonusLock12" keeps it from playing again.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LevelController : MonoBehaviour {

	public int level;
	// was ein Bonuslevel (12-21) verlangt
	public int pointsNeeded;
	public int applesNeeded;
	public int timesNeeded;

	private LevelLoader levelLoader;
	private int lang;

	public virtual IEnumerator Start () {
		levelLoader = (LevelLoader) GameObject.Find("Levels").GetComponent(typeof(LevelLoader));
		lang = PlayerPrefs.GetInt("language", 0);
		// erst nach dem Start von WayPointLock, der den Sound laedt
		yield return null;
		if(level > 11 && IsUnlocked() && PlayerPrefs.GetInt("bonusLock" + level, 0) == 0) {
			PlayerPrefs.SetInt("bonusLock" + level, 1);
			WayPointLock wayPointLock = (WayPointLock) levelLoader.GetComponent(typeof(WayPointLock));
			wayPointLock.StartCoroutine(wayPointLock.bonusLevelLock(transform.position));
		}
	}

	public virtual void Select () {
		// The index is zero-based: level 5 is passed as 4.
		levelLoader.Select(level - 1, IsUnlocked(), GetUnlockText());
	}

	private bool IsUnlocked () {
		// GetPlayed takes the previous level's zero-based index, so level 3 asks for index 1,
		// which is level 2.
		if(level <= 11)
			return level == 1 || levelLoader.GetPlayed(level - 2);
		return levelLoader.GetCurrentPointsTotal() >= pointsNeeded && levelLoader.GetAppleTotal() >= applesNeeded && levelLoader.GetTimeTotal() >= timesNeeded;
	}

	// was noch fehlt, in der Sprache des Spielers
	private string GetUnlockText () {
		if(level <= 11)
			return (lang == 0) ? "Schaffe zuerst Level " + (level - 1) : "Finish level " + (level - 1) + " first";
		string text = (lang == 0) ? "Es fehlen noch:" : "Still missing:";
		int points = pointsNeeded - levelLoader.GetCurrentPointsTotal();
		int apples = applesNeeded - levelLoader.GetAppleTotal();
		int times = timesNeeded - levelLoader.GetTimeTotal();
		if(points > 0) text += "\n" + points + ((lang == 0) ? " Edelweiss" : " edelweiss");
		if(apples > 0) text += "\n" + apples + ((lang == 0) ? " Äpfel" : " apples");
		if(times > 0) text += "\n" + times + ((lang == 0) ? " Level in Expertenzeit" : " levels in expert time");
		return text;
	}
}
