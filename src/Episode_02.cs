using UnityEngine;
using System.Collections;

/// <summary>
/// The practice opponent.
/// </summary>
public class Episode_02 : IArtificialIntelligence
{
	public override void StartAI()
	{
	}
}
