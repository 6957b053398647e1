/*
 * Sets a dirt emitter's rate each frame from the car's speed, RPM and nitro, relative to the rate
 * it had at start.
 */
using UnityEngine;

[System.Serializable]
public class DirtParticleScript : MonoBehaviour
{
    public CarScript2D car;
    private float baseEmission;
    private float emission;
    
    public DirtParticleScript () {
    }
    
    public void Start () {
        // The inspector's maxEmission is kept as the base before Update starts overwriting it.
        baseEmission = particleEmitter.maxEmission;
        emission = baseEmission;
    }
    
    public void Update () {
        if (car.carspeed < 20 && car.engineRPM > car.minRPM) {
            // Example: RPM 3000 of 6000 and base 10 give 25, or 50 with nitro.
            emission = car.engineRPM / car.maxRPM * baseEmission * 5;
            if (car.nitroValue > 0) {
                emission *= 2;
            }
        }
        else {
            emission = baseEmission * 0.5f;
        }
        particleEmitter.maxEmission = emission;
        particleEmitter.minEmission = emission * 0.5f;
    }
}
