/*
 * Keeps the running score and shows it as a text mesh in the top right corner, spawning
 * short-lived coloured flairs for scoring events. Start loads the fonts and the flair prefab,
 * creates the score text and fixes the multiplier from unlocked achievements. UpdateScore adds the
 * multiplied points and may add a flair to the parallel scores and flairs lists. Update removes
 * each flair once its animation reaches the Done state.
 */
using UnityEngine;
	using System.Collections;
	
	public class ScoreManager : MonoBehaviour {
		public float score;
		public int display_score;
		public int fontsize;
		public Font font;
		public Font bold;
		public GameObject text;
		public GameObject flair;
		public TextMesh textmesh;
		
		public ArrayList scores = new ArrayList();
		public ArrayList colors = new ArrayList();
		public ArrayList flairs = new ArrayList();
		
		public Color[] colorChoices;
		
		public float ypos = 0;
		
		public int multiplier;
		
		public float onetime;
		
		public void Start () {
			colorChoices = new Color[] {new Color(255/255.0f, 49/255.0f, 69/255.0f),
							new Color(1,0.8f,0.27450980f), 
							new Color(0.08627451f, 0.34901961f, 0.85882353f), 
							new Color(0.72156863f, 0.29411f, 1), 
							new Color(1, 0.47843137f, 0.1450980f), 
							new Color(0.31372549f, 0.91372549f, 0), 
							new Color(1,0.2f,0.88235294f)};
			
			score = 0;
			display_score = 0;
			fontsize = 10;
			font = Resources.Load("Fonts/FantasticParty") as Font;
			bold = Resources.Load("Fonts/FantasticParty") as Font;
			flair = Resources.Load("ScoreFlairParent") as GameObject;
			text = StateManager.textGO;
			
			text = Instantiate(text, Camera.main.ViewportToWorldPoint(new Vector3(0.95f, 0.99f, 1)), Quaternion.identity) as GameObject;
			textmesh = text.GetComponent("TextMesh") as TextMesh;
			textmesh.font = font;
			textmesh.fontSize = 50;
			textmesh.renderer.sortingLayerName = "UI";
			textmesh.renderer.sortingOrder = 2;
			textmesh.anchor = TextAnchor.UpperRight;
			textmesh.alignment = TextAlignment.Right;
			textmesh.color = Color.white;
			text.transform.localScale = new Vector3(0.1f, 0.1f, 1);
			
			ypos = 0;
			
			onetime = Time.time;
			
			// Every unlocked achievement adds one to the multiplier, so with none unlocked, points
			// count once.
			multiplier = (Camera.main.GetComponent("AchievementManager") as AchievementManager).getAchievementsUnlocked() + 1;
		}
		
		public void UpdateScore (float s, int c, Vector3 pos) {
			s *= multiplier;
			score += s;
			display_score = (int)score;
			textmesh.text = display_score + "";
			
			// Codes 100, 101 and 200 are folded onto colour slots 4, 5 and 6. Any other c is used
			// directly as a colorChoices index.
			if (c == 100)
				c = 4;
			else if (c == 101)
				c = 5;
			else if (c == 200)
				c = 6;
				
			// A flair needs a colour code other than -1, below 7, and more than half a point after
			// multiplying. For example, s of 2.6 is shown as 3.
			if (c != -1 && s > 0.5f && c < 7) {
				var inte = (int)(s+0.5f);
				GameObject obj = null;
				TextMesh timesc = null; 
				float ti;
				ti = Time.time;
				// A gap of more than a second since the last flair restarts the stack at the top
				// slot.
				if (!(ti-onetime <= 1))
					ypos = 0;
				obj = Instantiate(flair, Camera.main.ViewportToWorldPoint(new Vector3(0.885f, 0.95f-(ypos*0.04f), 1)), Quaternion.identity) as GameObject;
				
				timesc = obj.transform.Find("ScoreFlair").gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
				timesc.font = font;
				timesc.fontSize = 50; 
				obj.renderer.sortingLayerName = "UI";
				obj.renderer.sortingOrder = 1;
				timesc.renderer.sortingLayerName = "UI";
				timesc.renderer.sortingOrder = 1;
				timesc.anchor = TextAnchor.UpperRight;
				timesc.alignment = TextAlignment.Right;
				timesc.color = colorChoices[c];
				timesc.text = inte+"";
				obj.transform.localScale = new Vector3(0.1f, 0.1f, 1); 
				scores.Add(obj);
				flairs.Add(obj.transform.Find("ScoreFlair").gameObject);
				// Slots run from 0 to 3, each 0.04 viewport heights lower than the one before,
				// then wrap back to the top.
				ypos = (ypos >= 3? 0 : ypos+1);
				onetime = ti;
			}
		}
		
		public float GetScore() {
			return score;
		}
		
		public void Update () {
			if (scores.Count > 0) {
				// i advances only when nothing is removed, because RemoveAt shifts the next entry
				// into slot i. Both lists drop the same index together so their entries stay
				// aligned.
				for (var i = 0; i < scores.Count; ) {
					if (((flairs[i] as GameObject).GetComponent("Animator")
						 as Animator).GetCurrentAnimatorStateInfo(0).IsName("Done")) {
							 Destroy(scores[i] as Object);
							 scores.RemoveAt(i);
							 Destroy(flairs[i] as Object);
							 flairs.RemoveAt(i);
					} else {
						i++;
					}
				} 
			}
		}
		
		/// <summary>
		/// Counts decimal digits by repeated division by 10. For example, 345 gives 3, and zero or
		/// a negative n gives 0.
		/// </summary>
		public int NumDigits(int n) {
			var i = 0;
			for (var ts = n; ts > 0; i++) {
				ts /= 10;
			}
			return i;
		}
		
		public void OnDestroy() {
			int i;
			for (i = 0; i < scores.Count; i++) {
				Destroy(scores[i] as Object);
			}
			
			for(;i < flairs.Count; i++) {
				Destroy(flairs[i] as Object);
			}
			
			Destroy(text);
		}
	}
