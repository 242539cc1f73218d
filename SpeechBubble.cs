/*
 * Typewriter speech bubble built from legacy GUIText and GUITexture pieces. OnEnable hides the
 * bubble and clears the text, and AppendText then reveals words one character at a time. Each
 * frame, Update repositions the text, white background, borders, corners and tail around the
 * speaker's screen point, or hides them while the massive GUI is open. Start must run before
 * Update, which uses the hero that Start looks up.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpeechBubble : MonoBehaviour {

  public string words;
  public GameObject spawnPoint;
  public GUIText text;
  public GUITexture tail;
  public GUITexture white;
  public GUITexture right;
  public GUITexture left;
  public GUITexture bot;
  public GUITexture top;
  public GUITexture topRight;
  public GUITexture botRight;
  public GUITexture botLeft;
  public GUITexture topLeft;
  public List<GUITexture> guiTextures = new List<GUITexture>();

  public int whitePadding;
  public bool hurryUp;
  public Hero hero;

  public void Start() {
    hero = Hero.GetHero();
    // Uses a larger font when the mobile button area exists.
    if(hero.mobileButtonArea != null) {
      text.fontSize = 20;
    }
    else {
      text.fontSize = 17;
    }
  }

  public void OnEnable() {
    // Legacy GUI elements place themselves in viewport space, so (-1,-1) parks the bubble off
    // screen until UpdatePositions moves it to zero once text has appeared.
    transform.position = new Vector3(-1f, -1f, 0f);
    whitePadding = 10;

    text.text = string.Empty;
  }

  public void OnDestroy() {
    // The spawn point goes with the bubble when it is destroyed.
    Destroy(spawnPoint.gameObject);
  }

  public void AppendText() {
    // Adds the character at the current text length; words must be longer than the shown text, or
    // Substring throws.
    text.text += words.Substring(text.text.Length, 1);
    if(text.text.Length < words.Length) {
      // With hurryUp set, the method recurses through the rest of the string at once, one call per
      // remaining character; otherwise the next character follows 0.015 seconds later.
      if(this.hurryUp) {
        AppendText();
      }
      else {
        Invoke("AppendText", .015f);
      }
    }
    else if(text.text.Length == words.Length) {
      hurryUp = false;

      // Once the text is fully shown, the TalkingPoint on the spawn point's parent, if there is
      // one, is disabled.
      var origin = spawnPoint.transform.parent.gameObject.GetComponent<TalkingPoint>();
      if(origin != null) {
        origin.enabled = false;
      }
    }
  }

  public void UpdatePositions() {
    Rect textRect = text.GetScreenRect();
    Vector3 charPos = Camera.main.WorldToScreenPoint(spawnPoint.transform.position);
    Vector2 textOffset = text.pixelOffset;
    // The text starts to the right of the speaker by three quarters of the tail's width, and above
    // it by the tail height, the padding and the bottom border height.
    textOffset.x = charPos.x + (tail.pixelInset.width * .75f);
    textOffset.y = charPos.y + tail.pixelInset.height + whitePadding + Mathf.Abs(bot.pixelInset.height);
    text.pixelOffset = textOffset;

    Rect whiteRect = white.pixelInset;
    // The background is the text rect grown by the padding on every side, plus 3 more pixels of
    // height; for example, 100 by 20 text with padding 10 gives 120 by 43.
    whiteRect.x = textRect.xMin - whitePadding;
    whiteRect.y = textRect.yMin - whitePadding;
    whiteRect.width =  textRect.width + whitePadding * 2;
    whiteRect.height = textRect.height + whitePadding * 2 + 3;
    white.pixelInset = whiteRect;

    Rect whiteScreenrect = white.GetScreenRect();

    // Borders and corners are laid along the white background's screen rect, so the background
    // must be assigned before this read.
    Rect rightRect = right.pixelInset;
    rightRect.x = whiteScreenrect.xMax;
    rightRect.y = whiteScreenrect.yMin;
    rightRect.height = white.pixelInset.height;
    right.pixelInset = rightRect;

    Rect leftRect = left.pixelInset;
    leftRect.x = whiteScreenrect.xMin;
    leftRect.y = whiteScreenrect.yMin;
    leftRect.height = white.pixelInset.height;
    left.pixelInset = leftRect;

    Rect botRect = bot.pixelInset;
    botRect.x = whiteScreenrect.xMin;
    botRect.y = whiteScreenrect.yMin - bot.pixelInset.height;
    botRect.width = whiteScreenrect.width;
    bot.pixelInset = botRect;

    Rect topRect = top.pixelInset;
    topRect.x = whiteScreenrect.xMin;
    topRect.y = whiteScreenrect.yMax + bot.pixelInset.height;
    topRect.width = whiteScreenrect.width;
    top.pixelInset = topRect;

    Rect topRightRect = topRight.pixelInset;
    topRightRect.x = whiteScreenrect.xMax;
    topRightRect.y = whiteScreenrect.yMax;
    topRight.pixelInset = topRightRect;

    Rect botRightRect = botRight.pixelInset;
    botRightRect.x = whiteScreenrect.xMax;
    botRightRect.y = whiteScreenrect.yMin;
    botRight.pixelInset = botRightRect;

    Rect botLeftRect = botLeft.pixelInset;
    botLeftRect.x = whiteScreenrect.xMin;
    botLeftRect.y = whiteScreenrect.yMin;
    botLeft.pixelInset = botLeftRect;

    Rect topLeftRect = topLeft.pixelInset;
    topLeftRect.x = whiteScreenrect.xMin;
    topLeftRect.y = whiteScreenrect.yMax;
    topLeft.pixelInset = topLeftRect;

    if(transform.position != Vector3.zero && text.text.Length > 0) {
      transform.position = Vector3.zero;
    }

    // Rounds every inset and the text offset up to whole pixels.
    for(int i = 0; i < guiTextures.Count; i++) {
      GUITexture guiTexture = guiTextures[i];
      Rect r = guiTexture.pixelInset;
      r.x = Mathf.Ceil(guiTexture.pixelInset.x);
      r.y = Mathf.Ceil(guiTexture.pixelInset.y);
      guiTexture.pixelInset = r;
    }

    Vector2 v = text.pixelOffset;
    v.x = Mathf.Ceil(text.pixelOffset.x);
    v.y = Mathf.Ceil(text.pixelOffset.y);
    text.pixelOffset = v;

    Rect tailRect = tail.pixelInset;
    tailRect.x = charPos.x;
    // The tail sits at the speaker's x position, 16 pixels below the background's bottom edge.
    tailRect.y = white.pixelInset.y - 16;
    tail.pixelInset = tailRect;
  }

  public void Update() {
    var massiveGui = hero.ui.massiveGui;
    if(massiveGui.gameObject.activeSelf) {
      // The tail's enabled state serves as the check for whether the textures are currently shown,
      // so they are toggled only when that changes.
      if(tail.enabled) {
        foreach(var guiTexture in guiTextures) {
          guiTexture.enabled = false;
        }
      }
    }
    else {
      this.UpdatePositions();
      if(tail.enabled == false) {
        foreach(var guiTexture in guiTextures) {
          guiTexture.enabled = true;
        }
      }
    }
  }
}
