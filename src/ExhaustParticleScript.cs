/*
 * Sets the exhaust emission rate in proportion to RPM, doubled while nitro is above zero.
 */
using UnityEngine;

[System.Serializable]
public class ExhaustParticleScript : MonoBehaviour
{
    public CarScript2D car;
    private float baseEmission;
    private float emission;
    
    public ExhaustParticleScript () {
    }
    
    public void Start () {
        baseEmission = particleEmitter.maxEmission;
        emission = baseEmission;
    }
    
    public void Update () {
        emission = car.engineRPM / car.maxRPM * baseEmission;
        if (car.nitroValue > 0) {
            emission *= 2;
        }
        
        particleEmitter.maxEmission = emission;
        // The minimum is kept at a fifth of the maximum.
        particleEmitter.minEmission = emission * 0.2f;
    }
}
