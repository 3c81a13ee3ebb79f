/*
 * Tracks the carrot patches in play, wraps each in a container object, shows it on the radar and
 * reports their combined health. Each Update sums the clamped health of live patches, destroys and
 * drops patches at zero health or already destroyed, and divides the sum by the number of patches
 * ever created. A newer instance clears the previous one's patches in Start before taking the
 * static reference.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarrotManager : MonoBehaviour
{

	public static CarrotManager _this = null;

	private void Start() {

		if(_this != null) {
			_this.Clear();
		}
		_this = this;

		myCarrotPatches = new List<CarrotPatch>();



	}

	public void Cleanup() {

		foreach(CarrotPatch b in myCarrotPatches)
        {
			b.Cleanup();
		}
	}

	public void Clear()
    {
		if(parent)
        {
			Destroy(parent);
		}
		myCarrotPatches.Clear();
		initialCarrotPatchesCount = 0;
	}

	/// <summary>
	/// Ignores a game object that is already wrapped, compared by instance ID.
	/// </summary>
	public void ManagePatch(GameObject patch)
	{
		bool isUnique = true;
		foreach(CarrotPatch b in myCarrotPatches)
		{   
			if(b.gameObject.GetInstanceID() == patch.GetInstanceID())
				isUnique = false; 
		}

		if(isUnique)
		{
			CreatePatch(patch);
		}
		
	}

	/// <summary>
	/// Uses the given object, or a new prefab instance when it is null, and marks its CarrotPatch
	/// as managed. It then moves the object into a new container at the same position, so
	/// destroying the container removes both. The created-patch count only rises until Clear.
	/// </summary>
	public CarrotPatch CreatePatch(GameObject renderable) {

		if(parent == null) {
			parent = new GameObject();
			parent.name = "CarrotPatches";
			parent.transform.parent = transform;
		}

		GameObject newPatchGO = null;
		if(renderable != null)
			newPatchGO = renderable;
		else
			newPatchGO = Instantiate(prefab);

		CarrotPatch newCarrotPatch = newPatchGO.GetComponent<CarrotPatch>();
		if(newCarrotPatch)
			newCarrotPatch.isManaged = true;

		GameObject container = new GameObject();
		container.name = "CarrotPatch";
		container.transform.position = newPatchGO.transform.position;
		newPatchGO.transform.parent = container.transform;
		newPatchGO.transform.localPosition = new Vector3(0,0,0);
		newPatchGO.name = "Renderable";
		container.transform.parent = parent.transform;

		myCarrotPatches.Add(newCarrotPatch);
		initialCarrotPatchesCount++;

		Radar.instance.CreateRadarBlip(newPatchGO, Radar.instance.blipPrefab_Carrot);

		return newCarrotPatch;
	}

	/// <summary>
	/// Destroys the container that CreatePatch made, taking the patch with it.
	/// </summary>
	public void RemovePatch(CarrotPatch patch) {
		myCarrotPatches.Remove(patch);
		Radar.instance.RemoveRadarBlip(patch.gameObject);
		Destroy(patch.gameObject.transform.parent.gameObject);

	}

	void Update() {
		
		Cleanup();

		totalHealth = 0;
		int n = myCarrotPatches.Count;
		for(int i=0; i<n; i++)
		{
			CarrotPatch p = myCarrotPatches[i];
			bool remove = false;
			if(p != null)
			{
				totalHealth += Mathf.Max(p.health, 0f);
				if(p.health <= 0f) {
					Radar.instance.RemoveRadarBlip(p.gameObject);
					Destroy(p.gameObject.transform.parent.gameObject);
					remove = true;
				} 

			}
			else
			{
				remove = true;
			}

			if(remove)
			{
				myCarrotPatches.RemoveAt(i);
				i--;
				n--;
			}
		}

		// Example: three patches created with healths 100, 40 and -5 give (100+40+0)/3, about
		// 46.7; a patch already gone adds nothing.
		totalHealth /= Mathf.Max(initialCarrotPatchesCount,1f);


	}

	public GameObject prefab;
	public List<CarrotPatch> myCarrotPatches;

	public GameObject parent;
	public int initialCarrotPatchesCount = 0;
	public float totalHealth = 100f;

}
