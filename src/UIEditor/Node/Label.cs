/*
 * Shows text through the TextMesh on the same GameObject, reached via MTextMesh, which looks the
 * component up on first use and caches it. Start calls Localize, which replaces the text with
 * LanguageManager's entry for LanguageKey when multi-language is on and a key is set. Assigning
 * LanguageText also writes it straight into Text.
 */
using UnityEngine;
using UIEditor.Core;

namespace UIEditor.Node
{
	[ExecuteInEditMode]
	[RequireComponent(typeof(TextMesh))]
	public class Label : VisualNode , ILanguage {
		[SerializeField]
		private bool allowMultiLanguage = false;	
		
		[SerializeField]
		TextMesh _textMesh = null;
		
		[SerializeField]
		string _keyLanguage = string.Empty;
		
		/// <summary>
		/// Not serialized, so it is empty again after a reload until LanguageText is assigned.
		/// </summary>
		string _languageText = string.Empty;
		
		public TextMesh MTextMesh{
			set{
				_textMesh = value;
			}
			get
			{
				if(_textMesh != null)
					return _textMesh;
				
				_textMesh = gameObject.GetComponent<TextMesh>();
				return _textMesh;
			}
		}
		
		public Font  MFont{
			set {
				// A non-null font also swaps the renderer's shared material for the font's own; a
				// null font leaves the material as it is.
				if(value != null)
					this.gameObject.GetComponent<MeshRenderer>().sharedMaterial = value.material;
				MTextMesh.font = value;
			}
			get{
				return MTextMesh.font;
			}
		}
		
		public Color FontColor{
			set{
				MTextMesh.color = value;
			}
			get{
				return MTextMesh.color;
			}
		}

		void Start()
		{
			Localize();
		}
		
		[System.Obsolete("Label.Caption is deprecated, please use Label.Text instead.")]
		public string Caption{
			set
			{
				MTextMesh.text = value;
			}
			get
			{
				return MTextMesh.text;
			}
		}

		public string Text
		{
			set
			{
				MTextMesh.text = value;
			}
			get
			{
				return MTextMesh.text;
			}
		}

		public void  Localize()
		{
			if(allowMultiLanguage && !string.IsNullOrEmpty(LanguageKey))
			{
				
				Text = LanguageManager.Instance.GetLocal(LanguageKey);
			}
		}
		
		public bool AllowMultiLanguage{
			get{
				return allowMultiLanguage;
			}
			set{
				allowMultiLanguage = value;
			}
		}
		
		public string LanguageKey{
			get{
				return _keyLanguage;
			}
			set{
				_keyLanguage = value;
			}
		}
		
		public string LanguageText{
			get{
				return _languageText;
			}
			set{
				_languageText = value;
				Text = _languageText;
			}
		}
	}
}
