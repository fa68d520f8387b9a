/*
 * Draws its sprite with a material built from the UIEditor/ProgressMask shader. Progress goes into
 * the shader's _Progress, and the Sprite and Mask textures go into _MainTex and _MaskTex.
 * MyMaterial creates that material on first use and puts it on the SpriteRenderer once a sprite is
 * set. Every Progress write is also forwarded to each listener.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UIEditor.Node
{
	[RequireComponent(typeof(SpriteRenderer))]
	public class ProgressBar : VisualNode, IProgress
	{
		[SerializeField]
		private float _progress = 0.0f;

		[SerializeField]
		private Sprite _sprite = null;

		[SerializeField]
		private Material _material = null;

		[SerializeField]
		private Texture2D _mask = null;

		[SerializeField]
		private List<MonoBehaviour> _listener = new List<MonoBehaviour>();

		public void InitMaterial()
		{
			if(_material == null)
			{
				_material = new Material(Shader.Find("UIEditor/ProgressMask"));
				_material.name = "ProgressBar_" + name;
			}
			
			// Without a sprite, the renderer's material is left untouched; the next MyMaterial
			// access tries again.
			if(GetComponent<SpriteRenderer>().sprite != null)
				GetComponent<SpriteRenderer>().material = _material;
		}

		public Material MyMaterial
		{
			get
			{
				InitMaterial();
				return _material;
			}
			set
			{
				_material = value;
			}
		}
		
		public float Progress
		{
			get
			{
				return _progress;
			}
			set
			{
				_progress = value;
				MyMaterial.SetFloat("_Progress",_progress);
				
				// Each listener is cast to IProgress here, so only components that implement it
				// may be added.
				foreach(IProgress p in _listener)
				{
					p.Progress = _progress;
				}
			}
		}
		
		public Sprite Sprite
		{
			get
			{
				return _sprite;
			}
			set
			{
				_sprite = value;
				GetComponent<SpriteRenderer>().sprite = value;
				if(_sprite != null)
					MyMaterial.SetTexture("_MainTex",_sprite.texture);
			}
		}

		public Texture2D Mask
		{
			get
			{
				return _mask;
			}
			set
			{
				_mask = value;
				MyMaterial.SetTexture("_MaskTex",_mask);
			}
		}
		
		public ProgressOrientation ProgressOrientation
		{
			get
			{
				return ProgressOrientation.Horizontal;
			}
			set
			{

			}
		}
		
		public void AddListener(MonoBehaviour listener)
		{
			_listener.Add(listener);
		}
		
		public void RemoveListener(MonoBehaviour listener)
		{
			_listener.Remove(listener);
		}
	}
}
