// Stand-in for the EVP vehicle physics asset's tire particle emitter. The game only refers to it
// from its per-wheel TireFxData, so it holds nothing.
using UnityEngine;

namespace EVP
{
    public partial class TireParticleEmitter : MonoBehaviour { }
}
