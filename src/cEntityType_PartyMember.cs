/*
 * Entity that holds a runtime link to its party member record.
 */
using System;
using UnityEngine;

public class cEntityType_PartyMember : cEntityType
{
	[System.NonSerialized]
	public cPartyHM_Member m_LinkedPartyMemberData;



	public void Awake()
	{

	}

}
