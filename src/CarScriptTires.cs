/*
 * Tracks which of the car's wheel colliders touch the ground and drives the ground effects tied to
 * that contact. On every contact frame it fetches the CarScript2D on the parent object and sets
 * the ground flag for each contacting collider by its name. For colliders named BR and BL that
 * slide on the collider named Terrain, it extends a skid-mark chain whose last index lives on
 * CarScript2D. It also switches the water emitter on or off by depth and emits dirt and dust at
 * terrain contacts. When contact ends, all four flags are cleared and steerTorque is reset to
 * steerVelo.
 */
using UnityEngine;

[System.Serializable]
public class CarScriptTires : MonoBehaviour
{
	private CarScript2D cs;
	public void OnCollisionExit(Collision collision) {
		// Any collision ending clears all four flags, whichever wheel left; OnCollisionStay sets
		// the still-touching ones again.
		cs = (CarScript2D)transform.parent.gameObject.GetComponent(typeof(CarScript2D));
		cs.steerTorque = cs.steerVelo;
		cs.onGroundFR = false;
		cs.onGroundFL = false;
		cs.onGroundBR = false;
		cs.onGroundBL = false;
	}
	public void OnCollisionStay(Collision collision){
		ContactPoint[] contacts = collision.contacts;
		cs = (CarScript2D)transform.parent.gameObject.GetComponent(typeof(CarScript2D));
		// A dot of 1 means the body moves exactly along the wheel's forward axis. Below 0.99
		// (about 8 degrees off) counts as sliding, and a zero velocity normalizes to zero, so
		// standing still counts too.
		Vector3 velocityNormal = rigidbody.velocity.normalized;
		Vector3 wheelNormal = transform.TransformDirection(Vector3.forward).normalized;
		float dot= Vector3.Dot(velocityNormal, wheelNormal);
		for(int i=0; i<contacts.Length; i++){
			if(contacts[i].thisCollider.name=="FR")
				cs.onGroundFR = true;
			if(contacts[i].thisCollider.name=="FL")
				cs.onGroundFL = true;
			
			if(contacts[i].thisCollider.name=="BR"){
				cs.onGroundBR = true;
				if(dot<0.99f)
				{
					if(contacts[i].otherCollider.name=="Terrain")
						emitSkidMarkRight(contacts[i]);
				}
				else
					cs.lastSkidMarkBR = -1;
			}
			
			if(contacts[i].thisCollider.name=="BL"){
				cs.onGroundBL = true;
				if(dot<0.99f)
				{
					if(contacts[i].otherCollider.name=="Terrain")
						emitSkidMarkLeft(contacts[i]);
				}
				else{
					cs.lastSkidMarkBL = -1;}
				}
			
			// Depth is checked per contact using this object's height, so the water emitter
			// follows the latest contact processed.
			if(transform.position.y < cs.waterLevel-2)
				{
					cs.waterBR.emit = true;
				}
				else
				{
					cs.waterBR.emit = false;
				
					if(contacts[i].otherCollider.name == "Terrain")
					{
						emitDirtParticles(contacts[i]);
						emitDustParticles(contacts[i]);
					}
					
				}
		}
	}
	//Emits dust at the contact point, if ground dragged through at decent speed
	void emitDustParticles(ContactPoint contact){
		// Dust appears only above 3 m/s, with a count scaled by frame time so the rate stays
		// steady across frame rates.
		if(rigidbody.velocity.magnitude > 3){ //if going faster than 3 m/s
			cs.dustBR.transform.position=contact.point;
			cs.dustBR.Emit((int)(cs.dustBR.maxEmission*Time.deltaTime));
		}
	}
	void emitDirtParticles(ContactPoint contact){
		// Dirt also needs positive motor input, so coasting or reversing throws no dirt.
		if(cs.motor > 0){
			if(rigidbody.velocity.magnitude > 3){ //if going faster than 3 m/s
				cs.dirtBR.transform.position=contact.point;
				cs.dirtBR.Emit((int)(cs.dirtBR.maxEmission*Time.deltaTime));
			}
		}
	}
	
	void emitSkidMarkRight(ContactPoint contact){
		// The point is lifted 0.1 along the contact normal so the mark sits above the ground;
		// passing the previous index links the segments, and the returned index is kept for the
		// next call.
		cs.lastSkidMarkBR = cs.skidmarks.AddSkidMark(contact.point+contact.normal*0.1f, contact.normal, 0.2f, cs.lastSkidMarkBR);
	}
	void emitSkidMarkLeft(ContactPoint contact){
		cs.lastSkidMarkBL = cs.skidmarks.AddSkidMark(contact.point+contact.normal*0.1f, contact.normal, 0.2f, cs.lastSkidMarkBL);
	}
}
