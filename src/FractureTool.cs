/*
 * On start, every rigidbody on this object and its children is made non-kinematic and pushed by an
 * impulse of strength Power in a random direction.
 */
using UnityEngine;

public class FractureTool : MonoBehaviour {

	public float Power = 3;

	void Start () {
        Rigidbody[] _Rigidbodys = gameObject.GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody rigidbody in _Rigidbodys) {
            rigidbody.isKinematic = false;
            rigidbody.AddForce(Random.insideUnitSphere.normalized * Power, ForceMode.Impulse);
        }
    }

    void Update () {
		
	}
}
