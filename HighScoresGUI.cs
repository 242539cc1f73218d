/*
 * Shows a paged table of saved high scores, one list per kitten count from 0 to 9, and handles the
 * input that pages through it or closes it. ShowHighScores pauses play when a hero still lives,
 * clones extra rows from the first row once, reads the chosen list from disk on its first view,
 * fills and colours the rows, then shows this object. Update reads input each frame while the
 * object is active. It either undoes that setup and hides the object, or calls ShowHighScores
 * again with the next, previous or typed kitten count.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class HighScoresGUI : MonoBehaviour {

	public Hero hero;

	/// <summary>
	/// Element 0 is the row already in the scene and serves as the template; the other rows are
	/// cloned from it on the first ShowHighScores call.
	/// </summary>
	[HideInInspector]
	public List<HighScoreRow> highScoreRows = new List<HighScoreRow>();

	/// <summary>
	/// Kitten count of the list on screen, kept between 0 and 9 by the wrap-around in Update.
	/// </summary>
	public int currentKittenNumber;

	public GUIText kittens;
    public string kittensFadedColor;

	public GameObject rowsContainer;

	/// <summary>
	/// Indexed by kitten count, so it needs at least ten slots; a slot is replaced from disk the
	/// first time that count is shown.
	/// </summary>
	public HighScoreList[] highScoreLists;

	/// <summary>
	/// A value of -1 or lower turns highlighting off; otherwise it is the 1-based row number
	/// coloured with highlightColor.
	/// </summary>
	public int rowToHighlight;
	public Color highlightColor;

	public GUIText quickRestart;
	public GUIText quickRestartShadow;

	public GameObject mobileQuickRestart;

	public List<GUIText> mobileButtonGUITexts = new List<GUIText>();
	public List<GUITexture> mobileButtonGUITextures = new List<GUITexture>();

	// The bottom row of buttons will be disabled on small screen sizes to make room for the high scores on the UI.
	public GameObject bottomRow;

	/// <summary>
	/// Set once the small-screen layout has been applied, so its relative offsets are not applied a
	/// second time.
	/// </summary>
	public bool hasBeenResizedForSmallScreens;

	public GUIText rankColText;
	public GUIText roomsClearedHeaderA;
	public GUIText roomsClearedHeaderB;
	public GUIText roomsClearedColText;
	public GUIText timePlayedHeaderA;
	public GUIText timePlayedHeaderB;
	public GUIText timePlayedColText;
	public GUIText dateAchievedHeaderA;
	public GUIText dateAchievedHeaderB;
	public GUIText dateAchievedColText;

	/// <summary>
	/// Kitten counts whose lists were already read from disk; after ClearCache empties it, the next
	/// view of each count reads the file again.
	/// </summary>
	public List<int> kittenNumbersLoadedFromDisk = new List<int>();

	public void ClearCache() {
		this.kittenNumbersLoadedFromDisk.Clear();
	}

	/// <summary>
	/// May be called again while the table is already shown; each call redraws the whole table for
	/// the given kitten count, which must be 0 to 9 to index highScoreLists.
	/// </summary>
	public void ShowHighScores(int kittensSacrificed, Hero newHero) {
		this.hero = newHero;

		// Play is frozen only while some hero is alive; when all are dead the time scale is left
		// as it is. Update sets it back to 1 on close.
		bool hasLivingHero = false;
		for (int i = 0; i < this.hero.ui.gameInfo.heroes.Count; i++) {
			Hero hero = this.hero.ui.gameInfo.heroes[i];
			if (hero.isAlive) {
				hasLivingHero = true;
				break;
			}
		}
		
		if (hasLivingHero) {
			Time.timeScale = 0;	
		}

		// Re-enabled by Update when the table closes.
		this.hero.ui.prefabMaster.enabled = false;

		// Counts the rows below the template, so the table fills highScoresToShow + 1 rows: 10
		// normally, or 8 when the screen is 600 pixels tall or less.
		int highScoresToShow = 9;
		if (Screen.height <= 600) {
			highScoresToShow -= 2;
			if (this.hasBeenResizedForSmallScreens == false) {
				this.hasBeenResizedForSmallScreens = true;
				
            	// Moves this display to y 0, hides the bottom button row and lowers each mobile
            	// button label and image by 30 pixels.
            	Vector3 spot = this.transform.position;
				     	spot.y = 0;
				this.transform.position = spot;

				this.bottomRow.SetActive(false);

				for (int i = 0; i < this.mobileButtonGUITexts.Count; i++) {
					GUIText gui = this.mobileButtonGUITexts[i];
					Vector2 spot2 = gui.pixelOffset;
						spot2.y -= 30;
					gui.pixelOffset = spot2;
				}
				for (int i = 0; i < this.mobileButtonGUITextures.Count; i++) {
					GUITexture tex = this.mobileButtonGUITextures[i];
                	Rect inset = tex.pixelInset;
                		 inset.y -= 30;
                		 tex.pixelInset = inset;
                }

				// Columns get fixed horizontal offsets, and each header pair is given the same x
				// as its column text.
				Vector2 a = this.rankColText.pixelOffset;
						a.x = -380;
						this.rankColText.pixelOffset = a;

				Vector2 b = this.roomsClearedHeaderA.pixelOffset;
						b.x = -322;
						this.roomsClearedHeaderA.pixelOffset = b;
				Vector2 c = this.roomsClearedHeaderB.pixelOffset;
						c.x = -322;
						this.roomsClearedHeaderB.pixelOffset = c;
				Vector2 d = this.roomsClearedColText.pixelOffset;
						d.x = -322;
						this.roomsClearedColText.pixelOffset = d;

				Vector2 e = this.timePlayedHeaderA.pixelOffset;
						e.x = -242;
						this.timePlayedHeaderA.pixelOffset = e;
				Vector2 f = this.timePlayedHeaderB.pixelOffset;
						f.x = -242;
						this.timePlayedHeaderB.pixelOffset = f;
				Vector2 g = this.timePlayedColText.pixelOffset;
						g.x = -242;
						this.timePlayedColText.pixelOffset = g;

				Vector2 h = this.dateAchievedHeaderA.pixelOffset;
						h.x = 351;
						this.dateAchievedHeaderA.pixelOffset = h;
				Vector2 k = this.dateAchievedHeaderB.pixelOffset;
						k.x = 351;
						this.dateAchievedHeaderB.pixelOffset = k;
				Vector2 j = this.dateAchievedColText.pixelOffset;
						j.x = 351;
						this.dateAchievedColText.pixelOffset = j;
			}
		}

		// Instantiate the other high score rows.
		if (this.highScoreRows.Count == 1) {
			// Runs only while the template is the only row, so clones are made once per component.
			// Each clone sits 30 pixels below the previous one: rows 2, 3 and 10 land at y -201,
			// -231 and -441.
			int rowY = -171;
			for (int i = 1; i <= highScoresToShow; i++) { // Skipping first row since it already exists.
				rowY += -30;
				HighScoreRow newHighScoreRow = GameObject.Instantiate(this.highScoreRows[0].gameObject).GetComponent<HighScoreRow>();
				newHighScoreRow.transform.parent = this.rowsContainer.transform;
				newHighScoreRow.transform.localPosition = new Vector3(0.5f, 0.0f, 1300);
				// Row numbers are 1-based with the template as row 1, so clone i becomes row i + 1
				// and its rank text reads, for example, 2 followed by a period.
				newHighScoreRow.rowNumber = (i+1);

				GUIText rank = newHighScoreRow.GetComponent<GUIText>();
					rank.text = newHighScoreRow.rowNumber.ToString() + ".";
					// pixelOffset returns a Vector2 copy, so each offset is read, changed and
					// written back; only y changes, keeping each column's x from the template.
					Vector2 rankVec = newHighScoreRow.GetComponent<GUIText>().pixelOffset;
							rankVec.y = rowY;
							rank.pixelOffset = rankVec;

				Vector2 roomsClearedVec = newHighScoreRow.roomsCleared.pixelOffset;
						roomsClearedVec.y = rowY;
						newHighScoreRow.roomsCleared.pixelOffset = roomsClearedVec;

				Vector2 timePlayedVec = newHighScoreRow.timePlayed.pixelOffset;
						timePlayedVec.y = rowY;
						newHighScoreRow.timePlayed.pixelOffset = timePlayedVec;

				Vector2 soulsAcquiredVec = newHighScoreRow.soulsAcquired.pixelOffset;
						soulsAcquiredVec.y = rowY;
						newHighScoreRow.soulsAcquired.pixelOffset = soulsAcquiredVec;

				Vector2 enemiesSlainVec = newHighScoreRow.enemiesSlain.pixelOffset;
						enemiesSlainVec.y = rowY;
						newHighScoreRow.enemiesSlain.pixelOffset = enemiesSlainVec;

				Vector2 eventsCompletedVec = newHighScoreRow.eventsCompleted.pixelOffset;
						eventsCompletedVec.y = rowY;
						newHighScoreRow.eventsCompleted.pixelOffset = eventsCompletedVec;

				Vector2 puishmentsActivatedVec = newHighScoreRow.punishmentsActivated.pixelOffset;
						puishmentsActivatedVec.y = rowY;
						newHighScoreRow.punishmentsActivated.pixelOffset = puishmentsActivatedVec;

				Vector2 coinsLeftoverVec = newHighScoreRow.coinsLeftover.pixelOffset;
						coinsLeftoverVec.y = rowY;
						newHighScoreRow.coinsLeftover.pixelOffset = coinsLeftoverVec;

				Vector2 colAchievedVec = newHighScoreRow.dateAchieved.pixelOffset;
						colAchievedVec.y = rowY;
						newHighScoreRow.dateAchieved.pixelOffset = colAchievedVec;

				this.highScoreRows.Add(newHighScoreRow);
			}
		}

		this.currentKittenNumber = kittensSacrificed;

        // Builds a strip of the digits 0 to 9 between two arrows. Every digit except the current
        // count is wrapped in the faded colour: for 3, only the 3 is unfaded.
        this.kittens.text = "Kittens Sacrificed:  <color=" + Coin.fontColor + ">←</color>  ";
		for (int i = 0; i <= 9; i++) {
			if (i == kittensSacrificed) {
                this.kittens.text += i.ToString();
            } else {
                this.kittens.text += "<color=" + this.kittensFadedColor + ">" + i.ToString() + "</color>";
            }

			// A space follows every digit except 9.
			if (i < 9) {
                this.kittens.text += " ";
            }
		}
    	this.kittens.text += "  <color=" + Coin.fontColor + ">→</color>";

		// Load kitten high score data from the disk, if we haven't already in this game session.
		if (this.kittenNumbersLoadedFromDisk.Contains(this.currentKittenNumber) == false) {
			Debug.Log("Loading kitten numbers from disk...");
			// The loaded list replaces whatever that slot held, and the count is recorded so later
			// views in this session reuse it.
			this.highScoreLists[this.currentKittenNumber] = FileLoader.GetHighScoreList(this.currentKittenNumber);
			this.kittenNumbersLoadedFromDisk.Add(this.currentKittenNumber);
		}

		HighScoreList list = this.highScoreLists[currentKittenNumber];
		// Rank texts are reset to white first, so a highlight from an earlier call does not stay
		// on a row this pass skips.
		foreach (HighScoreRow entry in this.highScoreRows) {
			entry.GetComponent<GUIText>().color = Color.white;
		}
		int rowNum = 1;
		HighScoreRow row = null;
		// Entries fill rows in list order and stop after highScoresToShow + 1 rows. rowNum ends
		// one past the last filled row, and the clearing loop below starts from there.
		foreach (HighScore rec in list.highScores) {
			if (rowNum == highScoresToShow + 2) {
				break;
			}
			
			row = this.highScoreRows[rowNum-1];

			row.roomsCleared.text = rec.roomsCleared.ToString();

			// Minutes and seconds are zero-padded to two digits, but hours are not: 1 hour, 2
			// minutes and 5 seconds shows as 1:02:05.
			HoursMinsSecs time = HoursMinsSecs.CreateFromFloat(rec.secondsPlayed);
			int hours = time.hours;
			int mins = time.mins;
			int secs = time.secs;
			string minsString  = mins.ToString();
			string secsString = secs.ToString();
			if (minsString.Length == 1) {
				minsString = "0" + minsString;
			}
			if (secsString.Length == 1 ) {
				secsString = "0" + secsString;
			}
			row.timePlayed.text = hours.ToString() + ":" + minsString + ":" + secsString;

			row.soulsAcquired.text = NumberHelper.NumberFormat(rec.soulsAcquired);
			row.enemiesSlain.text = NumberHelper.NumberFormat(rec.enemiesSlain);
			row.eventsCompleted.text = NumberHelper.NumberFormat(rec.eventsCompleted);
			row.coinsLeftover.text = NumberHelper.NumberFormat(rec.coinsLeftover);
			// A zero count shows as 0; any other count uses plain ToString rather than
			// NumberFormat.
			row.punishmentsActivated.text = "0";
			if (rec.punishmentsActivated != 0) {
				row.punishmentsActivated.text = rec.punishmentsActivated.ToString();
			}

			int day = rec.dateTime.Day;
			string dayString = day.ToString();
			string monthString = null;
			int month = rec.dateTime.Month;
			// Month numbers 1 to 12 map to three-letter names; any other value leaves the name
			// empty.
			switch(month) {
				case 1:
					monthString = "Jan";
					break;
				case 2:
					monthString = "Feb";
					break;
				case 3:
					monthString = "Mar";
					break;
				case 4:
					monthString = "Apr";
					break;
				case 5:
					monthString = "May";
					break;
				case 6:
					monthString = "Jun";
					break;
				case 7:
					monthString = "Jul";
					break;
				case 8:
					monthString = "Aug";
					break;
				case 9:
					monthString = "Sep";
					break;
				case 10:
					monthString = "Oct";
					break;
				case 11:
					monthString = "Nov";
					break;
				case 12:
					monthString = "Dec";
					break;
				default:
					monthString = string.Empty;
					break;
			}
			int year = rec.dateTime.Year;
			string yearString = year.ToString();
			// Keeps the last two digits of the year after an apostrophe; Substring(2,2) needs the
			// year string to have at least four characters.
			yearString = "'" + yearString.Substring(2,2);

			row.dateAchieved.text = dayString + " " + monthString + " " + yearString;

			Color rowColor = Color.clear;
			// A row is highlighted only when rowToHighlight names it and the list on screen
			// matches the hero's own kitten count, so paging to another count shows no highlight.
			if (this.rowToHighlight > -1 && this.rowToHighlight == rowNum && this.hero.kittensSacrificed == kittensSacrificed) {
				rowColor = this.highlightColor;
			} else {
				rowColor = Color.white;
			}

			// The rank and every column of the row get the same colour.
			row.GetComponent<GUIText>().color = rowColor;
			row.roomsCleared.color = rowColor;
			row.timePlayed.color = rowColor;
			row.soulsAcquired.color = rowColor;
			row.enemiesSlain.color = rowColor;
			row.eventsCompleted.color = rowColor;
			row.punishmentsActivated.color = rowColor;
			row.coinsLeftover.color = rowColor;
			row.dateAchieved.color = rowColor;

			rowNum++;
		}

		// Starts at the first unfilled row and blanks its column texts, so a short list does not
		// show entries left over from a list viewed earlier; rank numbers stay.
		for ( ; rowNum <= highScoresToShow + 1; rowNum++) {
			row = this.highScoreRows[rowNum-1];
			row.roomsCleared.text = string.Empty;
			row.timePlayed.text = string.Empty;
			row.soulsAcquired.text = string.Empty;
			row.enemiesSlain.text = string.Empty;
			row.eventsCompleted.text = string.Empty;
			row.punishmentsActivated.text = string.Empty;
			row.coinsLeftover.text = string.Empty;
			row.dateAchieved.text = string.Empty;
		}

		this.hero.ui.HideCornerGUIs();
		this.gameObject.SetActive(true);
		// Pitch rises with the kitten count: 0 gives 0.9 and 9 gives 1.08.
		this.GetComponent<AudioSource>().pitch = 0.9f + kittensSacrificed * 0.02f;
		this.hero.ui.vm.PlaySoundEffect(this.GetComponent<AudioSource>());
	}

	/// <summary>
	/// Acts on at most one input per frame, checked in this order: close, next, previous, then the
	/// digit keys.
	/// </summary>
	public void Update() {
		// Looked up here when Update runs before ShowHighScores has assigned a hero.
		if (this.hero == null) {
			this.hero = Hero.GetHero();
		}
		
		bool mobileInputLeftDown = false;
		bool mobileInputRightDown = false;
		// Mobile arrow presses count only when the hero has a button area.
		if (this.hero.mobileButtonArea != null) {
			mobileInputLeftDown = this.hero.mobileButtonArea.highScoreLeftDown;
			mobileInputRightDown = this.hero.mobileButtonArea.highScoreRightDown;
		}

		// On iOS, or on Android other than Fire TV, the two mobile button labels follow the input
		// type; with a controller they name the bound buttons.
		if (GameObject.FindWithTag("IS_IOS") != null || (GameObject.FindWithTag("IS_ANDROID") != null && GameObject.FindWithTag("IS_AMAZON_FIRE_TV") == null)) {
			if (this.hero.mobileInputType == MobileInputType.Touch) {
				this.mobileButtonGUITexts[0].text = "Return Home";
				this.mobileButtonGUITexts[1].text = "Quick Restart";
			} else if (this.hero.mobileInputType == MobileInputType.Controller) {
				this.mobileButtonGUITexts[0].text = "Return Home (" + this.hero.input.jump.GetDisplayName(this.hero) + ")";
				this.mobileButtonGUITexts[1].text = "Quick Restart (" + this.hero.input.interact.GetDisplayName(this.hero) + ")";
			}
		}

		bool esc = false;

		// Exit.
		esc = Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(0);
		// Closing is skipped while an object tagged YouHaveDied exists or either mobile arrow is
		// down; in those cases the press falls through to the paging checks below.
		if (GameObject.FindWithTag("YouHaveDied") == null && mobileInputLeftDown == false && mobileInputRightDown == false 
		    && (esc || HeroInput.GetActionDown(MimAction.Pause, this.hero) || HeroInput.GetActionDown(MimAction.GoBack, this.hero) || HeroInput.GetActionDown(MimAction.Confirm, this.hero))) {
			
			// Closing undoes ShowHighScores: time runs at scale 1 again, prefabMaster and the
			// corner GUIs return, and deactivating this object stops Update until the table is
			// shown again.
			this.hero.ui.gameInfo.ResetInputForThisFrame();
			TimeScaleHelper.SetTimeScale(1);
			this.hero.ui.prefabMaster.enabled = true;
			this.hero.ui.vm.PlaySoundEffect(this.hero.ui.editControlsCloseSound);
			this.hero.ui.ShowCornerGUIs();
			this.gameObject.SetActive(false);

		} else {
			
			// Next.
			esc = Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow);
			// esc now holds the D and right-arrow keys. Next wraps from 9 back to 0 and redraws;
			// previous below wraps from 0 to 9.
			if (esc || HeroInput.GetActionDown(MimAction.MoveRight, this.hero) || mobileInputRightDown || this.hero.inputAxisHelper.dpadRight_getKeyDown) {
				this.currentKittenNumber++;
				if (this.currentKittenNumber == 10) {
					this.currentKittenNumber = 0;
				}
				this.ShowHighScores(this.currentKittenNumber, this.hero);

			} else {

				// Prev.
				esc = Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow);
				if (esc || HeroInput.GetActionDown(MimAction.MoveLeft, this.hero) || mobileInputLeftDown || this.hero.inputAxisHelper.dpadLeft_getKeyDown) {
					this.currentKittenNumber--;
					if (this.currentKittenNumber == -1) {
						this.currentKittenNumber = 9;
					}
					this.ShowHighScores(this.currentKittenNumber, this.hero);

				} else {

					// 0 - 9.
					if (Input.GetKeyDown(KeyCode.Alpha0)) { 
						// ShowHighScores stores the chosen count in currentKittenNumber, so next
						// and previous continue from the digit pressed.
						this.ShowHighScores(0, this.hero);
					} else if (Input.GetKeyDown(KeyCode.Alpha1)) {
						this.ShowHighScores(1, this.hero);
					} else if (Input.GetKeyDown(KeyCode.Alpha2)) {
						this.ShowHighScores(2, this.hero);
					} else if (Input.GetKeyDown(KeyCode.Alpha3)) {
						this.ShowHighScores(3, this.hero);
					} else if (Input.GetKeyDown(KeyCode.Alpha4)) {
						this.ShowHighScores(4, this.hero);
					} else if (Input.GetKeyDown(KeyCode.Alpha5)) {
						this.ShowHighScores(5, this.hero);
					} else if (Input.GetKeyDown(KeyCode.Alpha6)) {
						this.ShowHighScores(6, this.hero);
					} else if (Input.GetKeyDown(KeyCode.Alpha7)) {
						this.ShowHighScores(7, this.hero);
					} else if (Input.GetKeyDown(KeyCode.Alpha8)) {
						this.ShowHighScores(8, this.hero);
					} else if (Input.GetKeyDown(KeyCode.Alpha9)) {
						this.ShowHighScores(9, this.hero);
					}
				}
			}
		}
	}

}
