/*
 * Sets a dust emitter's rate each frame from RPM, speed, braking and nitro.
 */
using UnityEngine;

[System.Serializable]
public class DustParticleScript : MonoBehaviour
{
    public CarScript2D car;
    private float baseEmission;
    private float emission;
    
    public DustParticleScript () {
    }
    
    public void Start () {
        baseEmission = particleEmitter.maxEmission;
        emission = baseEmission;
    }
    
    public void Update () {
        // Example: RPM ratio 0.5, base 10 and speed 40 give 5 + 5 = 10.
        emission = car.engineRPM / car.maxRPM * baseEmission + car.carspeed/8;
        if (car.braking) {
            // Braking replaces that rate: base 10 at speed 40 gives 20.
            emission = baseEmission * car.carspeed/20;
        }
        
        if (car.nitroValue > 0) {
            emission *= 2;
        }
        particleEmitter.maxEmission = emission;
        particleEmitter.minEmission = emission * 0.5f;
    }
}
