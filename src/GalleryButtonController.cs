/*
 * Each button is one gallery thumbnail: it works out from GameData whether its entry is locked,
 * shows either its own sprite or a "thumbnail" placeholder, and on a tap fills the shared detail
 * image, name text and description text, moving the shared selector onto itself. All buttons
 * listen to the same touch and mouse events, so each one raycasts the press and acts only when it
 * is the object hit. Category events turn colliders on or off so only the visible category reacts,
 * and a clear event resets selection before a tap marks one button selected. For three locked
 * entries a download button is shown instead of the details.
 */
using UnityEngine;


public class GalleryButtonController : MonoBehaviour
{
		public GameObject descriptionText;
		public GameObject nameText;
		public GameObject selector;
		public GameObject detailImage;
		public GameObject downloadButton;
		public string category;

		public string name;
		bool isLocked = false;
		bool isSelected = false;
 
		void Start ()
		{
				UpdateGallery ();

				// These three names have no case in UpdateGallery, so they are never locked. Their
				// details fill the shared panels at startup as the default view.
				if(name=="MCboy"||name=="monk"||name=="shop_1")
				{
					downloadButton.SetActiveRecursively(false);
				detailImage.GetComponent<tk2dSprite>().spriteId=detailImage.GetComponent<tk2dSprite>().GetSpriteIdByName(name);
				descriptionText.GetComponent<tk2dTextMesh>().text=Localization.instance.Get(name+ "Desc").Replace("\\n", "\n");
				descriptionText.GetComponent<tk2dTextMesh>().Commit ();
				nameText.SetActive(true);
				nameText.GetComponent<tk2dTextMesh>().text=Localization.instance.Get(name+ "Name").Replace("\\n", "\n");
				nameText.GetComponent<tk2dTextMesh>().Commit ();
				}
		}

		/// <summary>
		/// Runs from Start and again on every return from pause. Only the sis, john and mario cases
		/// can set isLocked back to false. The other listed cases can only set it to true, and
		/// unlisted names keep the value they already had.
		/// </summary>
		void UpdateGallery ()
		{
				switch (name) {
				case "tourist":
						if (!(GameData.Instance.unlockedChapters [1])) {
								isLocked = true;
						}
						break;
				case "yakuza":
						if (!GameData.Instance.unlockedChapters [2]) {
								isLocked = true;
						}
						break;
				case "ghost":
						if (!GameData.Instance.unlockedChapters [2]) {
								isLocked = true;	
						}
						break;
				case "sumo":
						if (!GameData.Instance.unlockedChapters [3]) {
								isLocked = true;	
						}
						break;
				case "idol":
						if (!GameData.Instance.unlockedChapters [4]) {
								isLocked = true;	
						}
						break;
		case "bodyguard":
			if (!GameData.Instance.unlockedChapters [4]) {
				isLocked = true;	
			}
			break;
				case "chong":
						if (!GameData.Instance.unlockedChapters [5]) {
								isLocked = true;	
						}
						break;
				case "hobo":
						if (!GameData.Instance.unlockedChapters [6]) {
								isLocked = true;	
						}
						break;
				case "SGboy":
						if (!GameData.Instance.unlockedChapters [5]) {
								isLocked = true;	
						}
						break;
				case "SGgirl":
						if (!GameData.Instance.unlockedChapters [5]) {
								isLocked = true;	
						}
						break;
				case "sis":
						if (!GameData.Instance.sisHasUnlocked) 
						{
								isLocked = true;	
						}
						else
						{
							isLocked=false;
						}
						break;
				case "john":
						if (!GameData.Instance.johnHasUnlocked) 
						{
								isLocked = true;	
						}
						else
						{
							isLocked=false;
						}
						break;		
				case "mario":
						if (!GameData.Instance.marioHasUnlocked) 
						{
								isLocked = true;	
						}
						else
						{
							isLocked=false;
						}
						break;	
				case "shop_2":
						if (!GameData.Instance.unlockedChapters [1]) 
						{
								isLocked = true;	
						}
						break;
				case "shop_3":
						if (!GameData.Instance.unlockedChapters [2]) 
						{
								isLocked = true;	
						}
						break;
				case "shop_4":
						if (!GameData.Instance.unlockedChapters [3]) 
						{
								isLocked = true;	
						}
						break;
				case "shop_5":
						if (!GameData.Instance.unlockedChapters [4]) 
						{
								isLocked = true;	
						}
						break;
				case "shop_6":
						if (!GameData.Instance.unlockedChapters [5]) 
						{
								isLocked = true;	
						}
						break;
				case "shop_7":
						if (!GameData.Instance.unlockedChapters [6]) 
						{
								isLocked = true;	
						}
						break;
				default:
						break;
				}
				// Buttons in the "shop" category keep whatever sprite they already have. Other
				// buttons show the "thumbnail" placeholder while locked and a sprite named after
				// themselves when unlocked.
				if (isLocked&&category!="shop") {
						GetComponent<tk2dSprite>().spriteId=detailImage.GetComponent<tk2dSprite>().GetSpriteIdByName("thumbnail");
				} else if(category!="shop"){
						GetComponent<tk2dSprite>().spriteId=detailImage.GetComponent<tk2dSprite>().GetSpriteIdByName(name);
				}
				// isSelected starts false, so this branch never runs from Start. It can only run
				// on a later call, for example a return from pause after the player tapped "sumo"
				// with chapter 3 unlocked. That call re-moves the selector and refills the panels
				// for "sumo".
				if (isSelected&&!isLocked) {
						iTween.MoveTo (selector, iTween.Hash ("x", transform.position.x, "y", transform.position.y, "time", 0.2f));
			detailImage.GetComponent<tk2dSprite>().spriteId=detailImage.GetComponent<tk2dSprite>().GetSpriteIdByName(name);
			descriptionText.GetComponent<tk2dTextMesh>().text=Localization.instance.Get(name+ "Desc").Replace("\\n", "\n");
			descriptionText.GetComponent<tk2dTextMesh>().Commit ();
			nameText.SetActive(true);
			nameText.GetComponent<tk2dTextMesh>().text=Localization.instance.Get(name+ "Name").Replace("\\n", "\n");
			nameText.GetComponent<tk2dTextMesh>().Commit ();
			downloadButton.SetActiveRecursively(false);
				}
		}

		/// <summary>
		/// Subscriptions are paired one to one with OnDisable, so a disabled button stops reacting
		/// to taps and gallery events.
		/// </summary>
		void OnEnable ()
		{
				Gesture.onMouse1DownE += Pressed;
				Gesture.onTouchDownE += Pressed;
				EventsManager.onReturnFromPauseE += UpdateGallery;
				EventsManager.onClearPhotobookSelectionE += ClearSelection;
				EventsManager.onPhotobookSelectionE += OnCategorySelect;
		}

		void OnDisable ()
		{	
				Gesture.onMouse1DownE -= Pressed;
				Gesture.onTouchDownE -= Pressed;
				EventsManager.onReturnFromPauseE -= UpdateGallery;
				EventsManager.onClearPhotobookSelectionE -= ClearSelection;
				EventsManager.onPhotobookSelectionE -= OnCategorySelect;
		}

		void OnCategorySelect (string categoryName)
		{
				// Only buttons whose category matches keep a collider. Pressed relies on a raycast
				// hit, so buttons in other categories cannot be tapped.
				if (category != categoryName) {
						gameObject.collider.enabled=false;
				} else {
					gameObject.collider.enabled=true;
				}
				// The download button stays hidden in the "normal" and "shop" categories. In any
				// other category it reappears only for a selected, still locked john, sis or
				// mario.
				if (categoryName=="normal"||categoryName=="shop") {
						downloadButton.SetActiveRecursively(false);
				} else {
							// in case this button is selected and still locked (an extra check)
							if (isSelected && isLocked) {
									if (name=="john"||name=="sis"||name=="mario") {
											downloadButton.SetActiveRecursively(true);
									}
						}
				}
		}

		void ClearSelection ()
		{
				isSelected = false;

		}

		void Pressed (Vector2 pos)
		{
				// Every button receives every press. The ray from the main camera through the
				// screen point decides which single button, if any, was hit.
				Ray ray = Camera.main.ScreenPointToRay (pos);
				RaycastHit hitInfo;
				if (Physics.Raycast (ray, out hitInfo, Mathf.Infinity)) {
						if (hitInfo.collider.gameObject == gameObject) {
							AudioController.Play("button_select");
								// The selection is cleared before isSelected is set here. If that
								// clear reaches this button too, it still ends up as the one
								// selected button.
								EventsManager.ClearPhotobookSelection ();
								isSelected = true;
								// A locked mario, sis or john shows the download button, points it
								// at a target name and swaps in a download description. Any other
								// locked entry just shows the "Locked" text. In both cases the
								// detail image falls back to the placeholder and the name text is
								// hidden.
								if (isLocked) { 
										if (name=="mario") {
												downloadButton.SetActiveRecursively(true);
												downloadButton.GetComponent<DownloadLinkController>().name="trainlegend";
												descriptionText.GetComponent<tk2dTextMesh>().text=Localization.instance.Get("DownloadTrainLegend").Replace("\\n", "\n");
										} else if (name=="sis") {
												downloadButton.SetActiveRecursively(true);
												downloadButton.GetComponent<DownloadLinkController>().name="cutekill";
												descriptionText.GetComponent<tk2dTextMesh>().text=Localization.instance.Get("DownloadCuteKill").Replace("\\n", "\n");
										} else if (name=="john") {
												downloadButton.SetActiveRecursively(true);
												downloadButton.GetComponent<DownloadLinkController>().name="infinitesky";
												descriptionText.GetComponent<tk2dTextMesh>().text=Localization.instance.Get("DownloadInfiniteSky").Replace("\\n", "\n");
										} else {
												downloadButton.SetActiveRecursively(false);
												descriptionText.GetComponent<tk2dTextMesh>().text=Localization.instance.Get("Locked");
										}
									descriptionText.GetComponent<tk2dTextMesh>().Commit ();
										iTween.MoveTo (selector, iTween.Hash ("x", transform.position.x, "y", transform.position.y, "time", 0.2f));
										detailImage.GetComponent<tk2dSprite>().spriteId=detailImage.GetComponent<tk2dSprite>().GetSpriteIdByName("thumbnail");
										nameText.SetActive(false);
								} else {
			// Unlocked: the download button is hidden and the panels are filled from the
			// "<name>Desc" and "<name>Name" keys. Literal "\n" sequences are turned into line
			// breaks.
			downloadButton.SetActiveRecursively(false);
										iTween.MoveTo (selector, iTween.Hash ("x", transform.position.x, "y", transform.position.y, "time", 0.2f));
			detailImage.GetComponent<tk2dSprite>().spriteId=detailImage.GetComponent<tk2dSprite>().GetSpriteIdByName(name);
			descriptionText.GetComponent<tk2dTextMesh>().text=Localization.instance.Get(name+ "Desc").Replace("\\n", "\n");
			descriptionText.GetComponent<tk2dTextMesh>().Commit ();
			nameText.SetActive(true);
			nameText.GetComponent<tk2dTextMesh>().text=Localization.instance.Get(name+ "Name").Replace("\\n", "\n");
			nameText.GetComponent<tk2dTextMesh>().Commit ();
								}
						}
				}
		}
}
