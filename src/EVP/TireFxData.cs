/*
 * Holds per-tire effect state: last tire-mark index and renderer, particle timing and slip time.
 */
using UnityEngine;

namespace EVP { 
public class TireFxData{
	public int lastMarksIndex = -1;
	public TireMarksRenderer lastRenderer=null;
	public float marksDelta=0;
	public float lastParticleTime=-1;
	public TireParticleEmitter lastEmitter=null;

	public float slipTime=0;
}
}
