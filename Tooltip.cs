/*
 * Builds and positions one on-screen tooltip made of a title, stacked paragraph texts, a
 * background and four border textures. UpdateTooltipText finds the tagged tooltip, stores a new
 * title, text and parent, then calls Create. Create rebuilds the paragraphs and sizes the
 * background and borders around them. Each frame, Update places the tooltip above the collider on
 * the parent's parent, using the background size that Create computed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tooltip : MonoBehaviour
{
	public GameObject parent;
	public GUIText title;
	public string text;
	
	public GUITexture background;
	public GUITexture borderTop;
	public GUITexture borderBottom;
	public GUITexture borderLeft;
	public GUITexture borderRight;
	
	public GameObject paragraphPrefab;
	public List<GUIText> paragraphs = new List<GUIText>();
	
	public void Start () 
	{
		Create();
	}
	
	// Update is called once per frame
	public void Update () 
	{
		if(parent != null)
		{
			Transform top = parent.transform.parent;
			BoxCollider2D hC2d = top.gameObject.GetComponent<BoxCollider2D>();
			
			// Top centre of the collider: its offset plus half its height, taken to world space
			// and then to screen pixels.
			Vector3 hbotC2 = Camera.main.WorldToScreenPoint(top.TransformPoint(hC2d.offset+new Vector2(0,hC2d.size.y*0.5f)));
			float width = background.pixelInset.width*0.5f;
			float height = background.pixelInset.height;
			Vector3 p = transform.position;
			p.x = ((hbotC2.x - width)/Screen.width);
			// Background height is negative, so subtracting it raises the tooltip. With height
			// -113 and anchor y 400, the top edge lands at 523 and the box spans down to 410,
			// before both are divided by the screen size to get viewport units.
			p.y = ((hbotC2.y - height+10)/Screen.height);
			transform.position = p;
		}
	}
	
	public void Create()
	{
		Vector2 offset = Vector2.zero;
		
		int space = 3;
		int MARGIN = 10;
		
		int tHeight = 0;
		int width = 0;
		
		Rect titleRect = title.GetScreenRect();
		tHeight += (int)titleRect.height;
		width = (int)titleRect.width;
		
		GUIText tmp =null;
		
		
		
		// Paragraphs are separated by the '¸' character, and each piece becomes its own text
		// object.
		string[] para = text.Split('¸');
		
		// Old paragraphs get DestroyGameObject and are hidden before the list is cleared, so only
		// new ones are laid out.
		foreach(GUIText g in paragraphs)
		{
			g.gameObject.AddComponent<DestroyGameObject>();
			g.enabled = false;
			
		}
		paragraphs.Clear();
		
		
		
		foreach(string sentences in para)
		{
			
			
			GameObject go = (GameObject)Instantiate(paragraphPrefab,Vector3.zero,Quaternion.identity);
			go.transform.parent = transform;
			go.transform.localPosition = new Vector3(0,0,402);
			
			go.GetComponent<GUIText>().text = sentences;
			paragraphs.Add(go.GetComponent<GUIText>());
			
		}
		
		
		// Stacks each paragraph below the previous one, the first below the title, while summing
		// heights and tracking the widest. With a title 20 high and paragraphs 30 and 40 high, the
		// offsets are -23 and -56, and tHeight ends at 93 after the trailing space is removed.
		foreach(GUIText g in paragraphs)
		{
			if(g != null)
			{
				if(tmp == null)
				{
					 titleRect = title.GetScreenRect();
					 offset = g.pixelOffset;
					offset.y = -titleRect.height-space;
					g.pixelOffset = offset;
				}
				else
				{
					titleRect = tmp.GetScreenRect();
					offset = g.pixelOffset;
					offset.y = tmp.pixelOffset.y-titleRect.height-space;
					g.pixelOffset = offset;
				}
				
				Rect rect = g.GetScreenRect();
				tHeight += (int)(rect.height+space);
				if(rect.width>width)
					width = (int)rect.width;
				
				tmp = g;
			}
		}
		tHeight-=space;
		Rect bg = background.pixelInset;
		bg.y = 0;
		bg.x = 0;
		// A negative height makes the box grow downward from its origin, so 93 plus two margins
		// gives -113.
		bg.height =-tHeight-(MARGIN*2);
		bg.width =  width+(MARGIN*2);
		background.pixelInset = bg;
		
		Vector2 titleOffset = title.pixelOffset;
		titleOffset.y = -MARGIN;
		titleOffset.x =  MARGIN;
		title.pixelOffset = titleOffset;
		
		foreach(GUIText g in paragraphs)
		{
			if(g!=null)
			{
				offset = g.pixelOffset;
				offset.y -= MARGIN;
				offset.x =  MARGIN;
				g.pixelOffset = offset;
			}
			
		}
		int borderspace = 3;
		
		// Top and bottom borders span the background width plus borderspace. Left and right
		// borders reuse its negative height.
		Rect bTop = borderTop.pixelInset;
		bTop.width = background.pixelInset.width+borderspace;
		borderTop.pixelInset = bTop;
		Rect bBottom = borderBottom.pixelInset;
		bBottom.width = background.pixelInset.width+borderspace;
		borderBottom.pixelInset = bBottom;
		
		Rect bLeft = borderLeft.pixelInset;
		bLeft.height = background.pixelInset.height;
		borderLeft.pixelInset = bLeft;
		Rect bRight = borderRight.pixelInset;
		bRight.height = background.pixelInset.height;
		borderRight.pixelInset = bRight;
		
		Rect btop = borderTop.pixelInset;
		btop.y = -borderspace;
		btop.x = 0;
		borderTop.pixelInset = btop;
		
		Rect bleft = borderLeft.pixelInset;
		bleft.y = 0;
		bleft.x = -borderspace;
		borderLeft.pixelInset = bleft;
		
		Rect bright = borderRight.pixelInset;
		bright.y = 0;
		bright.x = background.pixelInset.width;
		borderRight.pixelInset = bright;
		
		Rect bbottom = borderBottom.pixelInset;
		bbottom.y = background.pixelInset.height-1;
		bbottom.x = 0;
		borderBottom.pixelInset = bbottom;
	}
	
	public static void UpdateTooltipText(string title,string sentences,GameObject newParent)
	{
		// Expects an object tagged Tooltip that carries this component.
		GameObject tt = GameObject.FindGameObjectWithTag("Tooltip");
		Tooltip t = tt.GetComponent<Tooltip>();
		t.title.text = title;
		t.text = sentences;
		t.parent = newParent;
		t.Create();
	}
	

}
