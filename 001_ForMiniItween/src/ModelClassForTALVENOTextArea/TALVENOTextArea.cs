/*
 * Wraps a string, character by character, into lines of TextMesh objects that fit a given width,
 * under a "superLines" container. Start builds the container, begins at the top edge (height/2)
 * and lays out source. freshWithSource grows the current line one character at a time and measures
 * its world bounds. When the right edge passes the area, the line reverts to its previous text,
 * and a new line begins one line height lower with the overflowing character. Each line is an
 * MDSQYLine whose GameObject holds one MDSQYTextInfo, and the editor gizmos outline the area and
 * its centre lines.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ModelClassForTALVENOTextArea
{
	public class MDSQYTextInfo
	{
		public GameObject go;
		
		TextMesh textMesh;
		MeshRenderer meshRender;

		/// <summary>
		/// Creates a GameObject with a TextMesh and a MeshRenderer using the font's material;
		/// reading renderer.material gives this object its own material instance, so the colour
		/// stays local.
		/// </summary>
		public MDSQYTextInfo(string name,Font font,Color color,float size)
		{
			go = new GameObject(name);
			textMesh = go.AddComponent<TextMesh>();
			meshRender = go.AddComponent<MeshRenderer>();
			
			textMesh.font = font;
			textMesh.characterSize = size;
			
			meshRender.material = font.material;
			meshRender.material.color = color;	
		}
		
		public Bounds bounds				
		{
			get
			{
				// Returns empty bounds at the origin when there is no renderer.
				if(meshRender != null)
				{
					return meshRender.bounds;
				}
				return new Bounds();
			}
		}
		
		public void setSize(float size)
		{
			if(textMesh != null)
			{
				textMesh.characterSize = size;
			}
		}
		
		public void setColor(Color color)
		{
			if(meshRender != null)
			{
				meshRender.material.color = color;	
			}
		}
		
		public void setText(string text)
		{
			if(textMesh != null)
			{
				textMesh.text = text;
			}
		}
		
		public void resetPosition(Vector3 vec)
		{
			go.transform.localPosition = vec;
		}
	}
	
	public class MDSQYLine
	{
		public GameObject go;

		public List<MDSQYTextInfo> singleLine;
		
		public float topYPos;
	
		public MDSQYLine()
		{
			singleLine = new List<MDSQYTextInfo>();
		}
		
		/// <summary>
		/// go must be set first, since each added text is parented to its transform.
		/// </summary>
		public void addTextInfo(MDSQYTextInfo text)
		{
			singleLine.Add(text);
			text.go.transform.parent = go.transform;
		}
	}
}

public class TALVENOTextArea: MonoBehaviour
{
	[SerializeField]
	float width;
	[SerializeField]
	float height;
	[SerializeField]
	string source;
	[SerializeField]
	Color textColor = Color.white;
	[SerializeField]
	Font font;
	
	[SerializeField]
	float fontSize = 0.5f;
	[SerializeField]
	float fontMinSize = 0.2f;
	
	public Color boundsColor = Color.green;
	
	public bool b_OnDrawGizmos = true;
	public bool b_OnDrawCenterLine = true;
		
	GameObject go_Lines;
	
	List<ModelClassForTALVENOTextArea.MDSQYLine> listLines;

	float topYposition;
	
	/// <summary>
	/// topYposition starts at the area's top edge, relative to the transform, and lines are placed
	/// downward from there.
	/// </summary>
	void Start()
	{
		go_Lines = new GameObject("superLines");
		go_Lines.transform.parent = this.transform;
		go_Lines.transform.position = this.transform.position;
		
		listLines = new List<ModelClassForTALVENOTextArea.MDSQYLine>();
		topYposition = height/2;
		
		freshWithSource(source);
	}
	
	/// <summary>
	/// Repeated calls keep the existing lines and topYposition, so new text is laid out below
	/// earlier text; null or empty input does nothing.
	/// </summary>
	public void freshWithSource(string aString)
	{
		source = aString;
		if(string.IsNullOrEmpty(source))
		{
			return;
		}
		string currentLineContent = string.Empty;
		
		// Seeds the last fitting text with the first character, so a wrap on the first step has
		// something to restore.
		string oldLinecontent = string.Empty + source[0];
		
		ModelClassForTALVENOTextArea.MDSQYTextInfo textInfo = CreateText(0,topYposition);
		
		for(int i = 0;i < source.Length;i++)
		{
			currentLineContent += source[i];
			textInfo.setText(currentLineContent);
			
			// Only the right edge is checked, since each line starts at the left edge.
			if(!IsTextInXRect(textInfo.bounds))
			{
				textInfo.setText(oldLinecontent);
				topYposition -= textInfo.bounds.extents.y*2;
				
				textInfo = CreateText(0,topYposition);
				currentLineContent = string.Empty+source[i];
				textInfo.setText(currentLineContent);
			}
			
			oldLinecontent = currentLineContent;
		}
	}
	
	/// <summary>
	/// Creates a line object at the left edge at height lineYpos, registers it, and returns its
	/// single text placed at local x.
	/// </summary>
	ModelClassForTALVENOTextArea.MDSQYTextInfo CreateText(float x,float lineYpos)
	{
		GameObject obj = new GameObject("Line"+listLines.Count);
		obj.transform.parent = go_Lines.transform;
		obj.transform.position = getPos(-width/2,lineYpos);
		
		ModelClassForTALVENOTextArea.MDSQYLine swLine = new ModelClassForTALVENOTextArea.MDSQYLine();
		swLine.go = obj;
		
		listLines.Add(swLine);
		
		ModelClassForTALVENOTextArea.MDSQYTextInfo text = new ModelClassForTALVENOTextArea.MDSQYTextInfo(string.Empty+swLine.singleLine.Count,font,textColor,fontSize);
		swLine.addTextInfo(text);
		text.resetPosition(new Vector3(x,0,0));
		
		return text;
	}

	bool IsTextInXRect(Bounds textBounds)
	{
		float right = textBounds.center.x + textBounds.extents.x;
		
		return right <= width/2 + this.transform.position.x;
	}
	
	/// <summary>
	/// Checks that the lower edge is at or above the area's bottom and that the upper edge is at or
	/// below its top.
	/// </summary>
	bool IsTextInYRect(Bounds textBounds)
	{
		float top = textBounds.center.y - textBounds.extents.y;
		float bottom = textBounds.center.y + textBounds.extents.y;
		
		return top >= -height/2+this.transform.position.y && bottom <= height/2 + this.transform.position.y;
	}
	
	/// <summary>
	/// World position offset from the transform along the world axes, ignoring rotation and scale.
	/// </summary>
	Vector3 getPos(float x,float y)
	{
		return this.transform.position + x*Vector3.right + y*Vector3.up;
	}
	
	Vector3 getPos(Vector2 vec)
	{
		return getPos(vec.x,vec.y);
	}
	
	void OnDrawGizmos()
	{
		if(b_OnDrawGizmos)
		{
			Gizmos.color = boundsColor;
			Gizmos.DrawLine(getPos(-width/2,-height/2),getPos(width/2,-height/2));
			Gizmos.DrawLine(getPos(-width/2,height/2),getPos(width/2,height/2));
			
			Gizmos.DrawLine(getPos(-width/2,-height/2),getPos(-width/2,height/2));
			Gizmos.DrawLine(getPos(width/2,-height/2),getPos(width/2,height/2));
		}
		
		if(b_OnDrawCenterLine)
		{
			Gizmos.color = boundsColor;
			Gizmos.DrawLine(getPos(-width/2,0),getPos(width/2,0));
			Gizmos.DrawLine(getPos(0,-height/2),getPos(0,height/2));	
		}
	}
}
