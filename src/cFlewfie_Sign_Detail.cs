/*
 * At Start, classifies the linked portal as locked, ready, complete or fully complete. It then
 * shows only the matching child object among up to four. The lock test uses the saved player
 * entity. Completion comes from the destination level's data.
 */
using UnityEngine;
using TMPro;

public class cFlewfie_Sign_Detail : MonoBehaviour
{ 
	enum stausOfPortal
	{
		locked,
		ready,
		complete,
		complete_Full,
	}
	public GameObject m_Sub_Locked; 
	public GameObject m_Sub_Ready;
	public GameObject m_Sub_Complete; 
	public GameObject m_Sub_Complete_Fully; 
	
	public cMapObjectType_Portal m_LinkedPortal;
	

	public void Start()
	{ 
		// Without loaded app resources or a linked portal nothing is toggled, so the children keep
		// the active states they have in the scene.
		if(cCore.mHasLoadedAppResources == false || m_LinkedPortal == null)
		{

			return;
		}
		stausOfPortal status = stausOfPortal.locked;
		if(m_LinkedPortal.lock_IsLocked(cGameSaveManager.playerEntity_Get(), false))
		{
			status = stausOfPortal.locked;
		}
		else
		{  
			cLevelData data = DBLevel.getSafe((int)m_LinkedPortal.mDestination);
			// If no level data comes back for the destination, status stays locked even though the
			// portal is unlocked.
			if(data != null)
			{
				if(data.completion_IsComplete100Percent())
				{
					status = stausOfPortal.complete_Full;
				}
				else if(data.completion_IsComplete())
				{
					// With no bundrop switch (Null), plain completion counts as full completion.
					if(m_LinkedPortal.m_BundropSwitch == DBSwitchTQ.GlobalSwitch.Null)
					{
						status = stausOfPortal.complete_Full;
					}
					else
					{
						status = stausOfPortal.complete;
					}
				}
				else
				{
					status = stausOfPortal.ready;
				} 
			}
		}

		// A missing child is skipped; at most one of the assigned children ends up active.
		if(m_Sub_Locked)
		{
			m_Sub_Locked.gameObject.SetActive(status == stausOfPortal.locked);
		}
		if(m_Sub_Ready)
		{
			m_Sub_Ready.gameObject.SetActive(status == stausOfPortal.ready);
		}
		if(m_Sub_Complete)
		{ 
			m_Sub_Complete.gameObject.SetActive(status == stausOfPortal.complete);
		}  
		if(m_Sub_Complete_Fully)
		{ 	
			m_Sub_Complete_Fully.gameObject.SetActive(status == stausOfPortal.complete_Full);
		}
	}
}
