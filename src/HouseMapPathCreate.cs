/*
 * Editor context-menu helper that lays map segments end to end and extracts their level buttons
 * and palaces into flat containers. Each segment in locations is cloned under map and placed at
 * the previous clone's nextLocationConnector. Each Buttons child is copied into buttonContent and
 * named by its one-based position there. Any Palace is copied into palaceContent, named with the
 * segment's last button number. The segment clones are then destroyed.
 */
using System.Collections.Generic;

using UnityEngine;

public class HouseMapPathCreate : MonoBehaviour {

	public List<MapLocation> locations;

	public Transform buttonContent;
	public Transform palaceContent;
	public Transform map;

	[ContextMenu("Refresh")]
	public void LevelIndexRefresh() {

		MapLocation temp = locations[0];

		List<GameObject> gameObjects = new List<GameObject>();

		// The first clone keeps the prefab's own position and anchors the chain.
		GameObject gr = Instantiate(locations[0].gameObject);
		MapLocation ml = gr.GetComponent<MapLocation>();
		ml.transform.parent = map;
		temp = ml;
		gameObjects.Add(gr);
		for (int i=1; i<locations.Count; i++) {
			gr = Instantiate(locations[i].gameObject);
			ml = gr.GetComponent<MapLocation>();
			ml.transform.parent = map;
			ml.transform.position = temp.nextLocationConnector.position;
			temp = ml;
			gameObjects.Add(gr);
		}

		foreach (GameObject g in gameObjects) {
			Transform buttons = g.transform.FindChild("Buttons");
			int endIndex = 0;
			for (int i=0; i<buttons.childCount; i++) {
				Transform button = buttons.GetChild(i);
				Transform tempBtn = Instantiate(button.transform);
				tempBtn.transform.position = button.transform.position;
				tempBtn.parent = buttonContent;
				// Sibling index counts every button already in buttonContent, so numbering runs on
				// across segments, e.g. 10 buttons, then the next segment starts at 11.
				tempBtn.name = (tempBtn.GetSiblingIndex()+1).ToString();
				tempBtn.localScale = Vector3.one;
				endIndex = tempBtn.GetSiblingIndex()+1;
			}

			Transform palace = g.transform.FindChild("Palace");
			if (palace != null) {
				Transform tempPalace = Instantiate(palace.transform);
				tempPalace.transform.position = palace.transform.position;
				tempPalace.parent = palaceContent;
				// A segment with no buttons names its palace 0.
				tempPalace.name = endIndex.ToString();
				tempPalace.localScale = Vector3.one;
			}
		}

		foreach (GameObject g in gameObjects) {
			DestroyImmediate(g);
		}
	}
}
