/*
 * Places a record marker at the x position stored as record in PlayerPrefs, hides boards under
 * tafeln that lie behind it, and fades the marker out when the player passes through it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RecordLineScript : MonoBehaviour
{
	public Transform tafeln;
	public virtual void Start()
	{
		// A record of 10 or less leaves the marker at its scene position; a record above 1627
		// places it at x 2000 instead.
		if (PlayerPrefs.GetInt("record") > 10)
		{
			int record = PlayerPrefs.GetInt("record");
			Vector3 recordPos = this.transform.position;
			recordPos.x = record;
			this.transform.position = recordPos;
		}
		if (PlayerPrefs.GetInt("record") > 1627)
		{
			Vector3 maxPos = this.transform.position;
			maxPos.x = 2000;
			this.transform.position = maxPos;
		}
		foreach (Transform tafelnChild in tafeln)
		{
			if (tafelnChild)
			{
				// A board is hidden once it is more than 20 units behind the record, e.g. record
				// 500 hides one at 470 but keeps one at 485.
				if (tafelnChild.position.x + 20f < PlayerPrefs.GetInt("record"))
				{
					tafelnChild.gameObject.SetActive(false);
				}
			}
		}
	}
	public virtual void Update()
	{
	}
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			Hashtable args = new Hashtable();
			args.Add("alpha", 0);
			args.Add("time", 0.5f);
			args.Add("delay", 1);
			iTween.ColorTo(this.gameObject, args);
		}
	}
}
