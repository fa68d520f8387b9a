/*
 * Extends the standard button with an optional icon sprite and label whose renderers are shown and
 * hidden together with the body. When fed XML of version 1, it makes sure a Label component is
 * attached.
 */
using UnityEngine;
using System.Xml;

namespace UIEditor.Node
{
[ExecuteInEditMode]
public class Button : ButtonStandartBase
{
	
	/// <summary>
	/// Kept as the renderer; IconLink exposes it as the VisualNode on the same object.
	/// </summary>
	[SerializeField]
	private SpriteRenderer icon;
	
	[SerializeField]
	private Label label;

    public VisualNode IconLink
    {
        set
        {
            if (value != null)
            {
                // A node with no SpriteRenderer leaves the button without an icon.
                icon = value.GetComponent <SpriteRenderer >();
            }
            else
            {
                icon = null;
            }
        }

        get
        {
            if (icon != null)
            {
                return icon.GetComponent<VisualNode>();
            }
            return null;
        }
    }

	public Label LabelLink{
		set{
			label = value;
		}
		get{
			return label;
		}
	}

    /// <summary>
    /// Without an icon, setting does nothing and reading gives null.
    /// </summary>
    public Sprite IconSprite
    {
        set
        {
            if (icon != null)
            {
                icon.sprite = value;
            }
        }

        get
        {
            if (icon != null)
            {
                return icon.sprite;
            }
            return null;
        }
    }
	
    public override void ChangeVisible(bool visible)
    {
        // If body is null, label and icon keep their current state too.
        if (body != null)
        {
            body.enabled = visible;
            if (label != null)
            {
                label.GetComponent<Renderer>().enabled = visible;
            }
            if (icon != null)
            {
                icon.enabled = visible;
            }

        }
    }

	public override void InitPropertyWithXml(XmlNode node, string version){
        // Only version 1 is handled; any other integer does nothing. Text that is not an integer,
        // such as an empty version, makes int.Parse throw.
        if (int.Parse(version) == 1)
        {
            Debug.Log("InitPropertyWithXml "+version);

            if (label != null && label.GetComponent<Label>() != null)
            {

                return;
            }

			if(label != null){
				if(label.GetComponent<VisualNode>() != null){
					Debug.Log("VisualNode");
				}
				
				label.gameObject.AddComponent<Label>();
			}
			else{
				// With no label set, the first direct child carrying both a VisualNode and a
				// TextMesh gets a Label and becomes the label.
				foreach(Transform t in this.transform){
					if(t.GetComponent<VisualNode>() != null && t.GetComponent<TextMesh>() != null){
						label = t.gameObject.AddComponent<Label>();
						break;
					}
				}			
			}
        }
	}
}
}
