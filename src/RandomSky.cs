/*
 * Sets this object's MeshRenderer material from the material array that matches the saved
 * "BackGroundTheme"; Start applies it once, and refreshSky can be called again after the theme
 * changes.
 */
using UnityEngine;

public class RandomSky : MonoBehaviour {

	public Material[] materials;
	public Material[] materials_skygreen;
	public Material[] materials_skypink;

	public bool isMenu;

    void Start ()
    {
		refreshSky ();
    }


	// refresh sky background by theme 
	public void refreshSky(){
		int id = PlayerPrefs.GetInt("BackGroundTheme", 0);
		Material[] mats = materials;
		MeshRenderer renderer = this.GetComponent<MeshRenderer>();
		// Theme 1 and any other id keep the default array.
		switch(id){
		case 0:
			mats = materials;
			break;
		case 2:
			mats = materials_skygreen;
			break;
		case 3:
			mats = materials_skypink;
			break;
		}
			
		if(!isMenu){
			int randomIndex = UnityEngine.Random.Range(0, mats.Length);
			renderer.material = mats[randomIndex];
		}else{
			// Menus always show the second material, so the chosen array needs at least two
			// entries.
			renderer.material = mats[1];		
		}
	}


    // Update is called once per frame
    void Update () { }
}
