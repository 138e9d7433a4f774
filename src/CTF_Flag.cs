/*
 * When the local player's car enters this flag's trigger, it reports to the parent CTF_AllFlag.
 * Nobody carrying means pickup, the local player carrying means return, and otherwise a refusal
 * message is shown.
 */
using UnityEngine;

public class CTF_Flag : MonoBehaviour
{
	public int flag_id;

	private void Start()
	{
	}

	private void OnTriggerEnter(Collider col)
	{
		// Only the owning client handles its own car, so each contact is reported once.
		if (col.gameObject.tag == "Player" && col.GetComponentInParent<PhotonView>().isMine)
		{
			Debug.Log("PLAYER ID: " + col.transform.parent.gameObject.name);
			int id = PhotonNetwork.player.ID;
			if (base.gameObject.GetComponentInParent<CTF_AllFlag>().whoGotTheFlag_ID == 0)
			{
				Debug.Log("FLAG, picked up: " + this.flag_id.ToString());
				Debug.Log("FLAG, player ID: " + col.gameObject.name);
				// The flag is hidden locally at once, before the broadcast RPCs pick the next one.
				base.gameObject.SetActive(false);
				base.gameObject.GetComponentInParent<CTF_AllFlag>().changeFlag(this.flag_id, id);
			}
			else if (base.gameObject.GetComponentInParent<CTF_AllFlag>().whoGotTheFlag_ID == id)
			{
				Debug.Log("FLAG, returned: " + this.flag_id.ToString());
				Debug.Log("FLAG, player ID: " + col.gameObject.name);
				base.gameObject.SetActive(false);
				base.gameObject.GetComponentInParent<CTF_AllFlag>().flagHasReturned_trigger(this.flag_id, id);
			}
			else
			{
				Debug.Log("FLAG, you don't have the flag!");
				base.gameObject.GetComponentInParent<CTF_AllFlag>().dontHaveTheFlag();
			}
		}
	}
}
