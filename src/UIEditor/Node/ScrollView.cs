/*
 * Scrolls its own transform along one axis between StartPosition and EndPosition and keeps
 * Progress, the fraction of that range, in step with the position both ways. A touch inside the
 * scroll zone is offered to children first, and a longer drag moves the view through MoveBy. On
 * release, inertia may start, which Update decays, and Align snaps back into range. Progress
 * changes reach linked IProgress listeners.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UIEditor.Node
{
	public class ScrollView : NodeContainer, IProgress
	{
		[SerializeField]
		private float _sensivity = 1;

		[SerializeField]
		private Rect scrollZone = new Rect(0.0f,0.0f,0.0f,0.0f);

		/// <summary>
		/// These are axis coordinates of localPosition; the end may lie below the start, which
		/// reverses the direction checks.
		/// </summary>
		[SerializeField]
		private int _startPosition = 0;
		[SerializeField]
		private int _endPosition = 0;

		[SerializeField]
		private List<MonoBehaviour> listListener = new List<MonoBehaviour>();

		[SerializeField]
		private int _lengthProgress = 0;

		[SerializeField]
		private float _progress = 0.0f;

		[SerializeField]
		private ProgressOrientation _orientation = ProgressOrientation.Horizontal;

		/// <summary>
		/// Drag distance before a child's touch is cancelled, and also the smallest last step that
		/// starts inertia.
		/// </summary>
		[SerializeField]
		private float distanceTouchStartMove = 1.0f;

		/// <summary>
		/// Last offset actually applied by a saved MoveBy, used as the inertia speed; each MoveBy
		/// clears it first.
		/// </summary>
		private float _lastOffsetScroll = 0.0f;

		[SerializeField]
		private float _dumpScroll = 0.4f;

		[SerializeField]
		private bool _canMove = true;

		/// <summary>
		/// Fraction of the scroll zone's size that the view may be dragged past an end; zero or
		/// less disables that overshoot.
		/// </summary>
		[SerializeField]
		private float _unLimitedZonePersent = 0.5f;

		private bool _autoMoveScroll = false;

		private Vector2 beginTouch = new Vector2(0.0f,0.0f);
		
		private void Awake()
		{
			Initialize();
			CalculationProgress();
		}
		
		private void Update()
		{
			if ( _autoMoveScroll )
			{
				// Example with speed 10 and damping 0.4: steps 6, 3.6, 2.16 and 1.296, then a step
				// of about 0.78 ends it. Reaching an end also stops it, since this move is
				// clamped.
				_lastOffsetScroll *= ( 1.0f - _dumpScroll );

				if ( !MoveBy(new Vector2(_lastOffsetScroll,_lastOffsetScroll),true,false)
					|| Mathf.Abs(_lastOffsetScroll) < 1.0f )
				{
					_autoMoveScroll = false;
				}
			}
		}
		
		public int StartPosition{
			get
			{
				return _startPosition;
			}
			set
			{
				_startPosition = value;
				_lengthProgress = _endPosition - _startPosition;
			}
		}
		
		public int EndPosition{
			get
			{
				return _endPosition;
			}
			set
			{
				_endPosition = value;
				_lengthProgress = _endPosition - _startPosition;
			}
		}

		public float UnLimitedZonePersent
		{
			get
			{
				return _unLimitedZonePersent;
			}
			set
			{
				_unLimitedZonePersent = value;
			}
		}

		public float Sensivity
		{
			get
			{
				return _sensivity;
			}
			set
			{
				_sensivity = value;
			}
		}

		public float DistanceTouchStartMove
		{
			get
			{
				return distanceTouchStartMove;
			}
			set
			{
				distanceTouchStartMove = value;
			}
		}

		public float DumpScroll
		{
			get
			{
				return _dumpScroll;
			}
			set
			{
				_dumpScroll = value;
			}
		}

		public Rect ScrollZone
		{
			get
			{
				return scrollZone;
			}
			set
			{
				scrollZone = value;
			}
		}
		
		public bool CanMove
		{
			get
			{
				return _canMove;
			}
			set
			{
				_canMove = value;
			}
		}
		
		public ProgressOrientation ProgressOrientation
		{
			get
			{
				return _orientation;
			}
			set
			{
				_orientation = value;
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
				SetProgress(value);
			}
		}
		
		private void SetProgress(float prog)
		{
			// Equal values do nothing; this also ends the echo between two linked views, because
			// the push back finds the value unchanged.
			if(Mathf.Abs(_progress - prog) > float.Epsilon)
			{
				_progress = prog;
				
				// With a zero range, listeners are skipped, yet the view is still moved, onto
				// StartPosition.
				if(_lengthProgress != 0)
				{
					foreach(IProgress listener in listListener)
					{
						if(listener != null && listener != this)
							listener.Progress = _progress;
					}
				}
				
				Vector3 pos = transform.localPosition;
				if(_orientation == ProgressOrientation.Horizontal)
				{
					// Example: start 0, end -500 and progress 0.4 put x at -200.
					transform.localPosition = new Vector3( _progress * _lengthProgress + _startPosition, pos.y, pos.z );
				}
				else
				{
					transform.localPosition = new Vector3( pos.x, _progress * _lengthProgress + _startPosition, pos.z );
				}
			}
		}
		
		public void CalculationProgress()
		{
			if(_lengthProgress == 0)
				return;
			
			Progress = ( ( _orientation == ProgressOrientation.Horizontal ? transform.localPosition.x : transform.localPosition.y ) - _startPosition ) / _lengthProgress;
		}
		
		public void AddListener(MonoBehaviour listener)
		{
			// The other side registers this view too; between two ScrollViews the Contains check
			// ends the round trip.
			if ( !listListener.Contains(listener) )
			{
				listListener.Add(listener);
				((IProgress)listener).AddListener(this);
			}
		}
		
		public void RemoveAllListener()
		{
			foreach (MonoBehaviour p in listListener.ToArray())
			{
				RemoveListener(p);
			}

			listListener.Clear();
		}
		
		public void RemoveListener(MonoBehaviour listener)
		{
			// Like AddListener, only a listed entry is asked back, so two views stop after one round.
			if ( listListener.Remove(listener) )
				((IProgress)listener).RemoveListener(this);
		}

		public void SetInCenterPosition(Vector2 pos)
		{
			// Moves by pos along the active axis, not to it, scaled by Sensivity and clamped at
			// the ends, without feeding inertia.
			if ( _orientation == ProgressOrientation.Vertical )
				MoveBy(new Vector2(0.0f,pos.y),false,false);
			else
				MoveBy(new Vector2(pos.x,0.0f),false,false);
		}

		protected bool IsPointInScrollZone(Vector2 point)
		{
			// Bounds are exclusive, so a point on the edge, or any point in a zero-size zone, is
			// outside.
			if(   scrollZone.x - scrollZone.width / 2.0f < point.x 
			   && scrollZone.x + scrollZone.width / 2.0f > point.x
			   && scrollZone.y - scrollZone.height / 2.0f < point.y
			   && scrollZone.y + scrollZone.height / 2.0f > point.y )
			{
				return true;
			}
			return false;
		}

		public override bool IsPointInBound( Vector2 touchPoint )
		{
			return IsPointInScrollZone(touchPoint) || base.IsPointInBound(touchPoint);
		}
		
		public override bool TouchBegan( Vector2 touchPoint )
		{
			// Only the scroll zone counts here, not the base bounds; the touch is claimed even
			// when no child takes it.
			if(IsTouchable && IsVisible && IsPointInScrollZone(touchPoint))
			{
				beginTouch = touchPoint;
				foreach(ITouchable child in childTouch)
				{
					if(child.TouchBegan(touchPoint))
					{
						_currentTouchChild = child;
						return true;
					}
				}

				return true;
			}
			return false;
		}
		
		public override bool TouchMove( Vector2 touchPoint )
		{
			if ( !_canMove )
				return false;

			if(_currentTouchChild != null)
			{
				// Passing the threshold cancels the child and restarts the drag from here, so the
				// view does not jump by the distance already covered.
				if(Vector2.Distance(touchPoint, beginTouch) > distanceTouchStartMove)
				{
					_currentTouchChild.TouchCancel(touchPoint);
					_currentTouchChild = null;
					beginTouch = touchPoint;
				}
				else
				{
					return true;
				}
			}

			bool allowUnlimited = (_unLimitedZonePersent > float.Epsilon);
			if(MoveBy(touchPoint - beginTouch,true,allowUnlimited))
			{
				// Only a successful move advances the anchor; after a clamped or empty step, the
				// next delta is measured from the older point.
				beginTouch = touchPoint;
				return true;
			}

			return false;
		}
		
		public override void TouchEnd(Vector2 touchPoint)
		{
			base.TouchEnd(touchPoint);
			if ( Mathf.Abs(_lastOffsetScroll) > distanceTouchStartMove )
				_autoMoveScroll = true;

			Align();
		}

		private void Align()
		{
			// Example: start 0 and end -500 give direct -1; x 30 yields -30 <= 0, so the view
			// snaps to 0.
			int direct = _endPosition >= _startPosition ? 1 : -1;
			Vector3 p = transform.localPosition;
			float axisPosition = _orientation == ProgressOrientation.Horizontal ? p.x : p.y;
			if ( axisPosition * direct >= _endPosition * direct )
			{
				if ( _orientation == ProgressOrientation.Horizontal )
					transform.localPosition = new Vector3(_endPosition,p.y,p.z);
				else
					transform.localPosition = new Vector3(p.x,_endPosition,p.z);
			}
			else if ( axisPosition * direct <= _startPosition * direct )
			{
				if ( _orientation == ProgressOrientation.Horizontal )
					transform.localPosition = new Vector3(_startPosition,p.y,p.z);
				else
					transform.localPosition = new Vector3(p.x,_startPosition,p.z);
			}
		}
		
		private bool MoveByValue( float v, float currentPos, out float x)
		{
			if ( Mathf.Abs(v) > float.Epsilon )
			{
				int direct = _endPosition > _startPosition ? 1 : -1;
				x = v;
				// Example: with a range of 0 to 500, position 480 and step 50, the step is cut to
				// 20 and false is returned.
				if ( (currentPos + v) * direct > _endPosition * direct )
				{
					x = (_endPosition - currentPos);
					return false;
				}
				else if( (currentPos + v) * direct < _startPosition * direct )
				{
					x = (_startPosition - currentPos);
					return false;
				}
				
				return true;
			}

			x = 0.0f;
			return false;
		}

		private bool MoveByValueZone( float v, float currentPos, float zone, out float x)
		{
			if ( Mathf.Abs(v) > float.Epsilon )
			{
				int direct = _endPosition >= _startPosition ? 1 : -1;
				x = v;
				// Damping applies only when the step's sign agrees with the end's sign, or either
				// is zero; otherwise the full step passes.
				if ( (currentPos + v) * direct > _endPosition * direct && _endPosition*v >= 0 )
				{
					// With end 500, position 500, step 20 and zone 200, the factor is 0.9 and the
					// step is 18; an overshoot reaching zone stops it.
					float p = Mathf.Lerp(1.0f,0.0f,Mathf.Abs( (currentPos + v - _endPosition) / zone ));

					x = v * p;
					return true;
				}
				else if( (currentPos + v) * direct < _startPosition * direct && _startPosition*v <= 0 )
				{
					float p = Mathf.Lerp(1.0f,0.0f,Mathf.Abs( (currentPos + v - _startPosition) / zone));

					x = v * p;
					return true;
				}
				
				return true;
			}
			
			x = 0.0f;
			return false;
		}

		private bool MoveBy(Vector2 offset, bool _saveOffset,bool unLimit)
		{
			// Cleared first, so a move that fails also stops inertia.
			_lastOffsetScroll = 0.0f;
			float offsetX = 0.0f;
			float offsetY = 0.0f;

			bool moved = false;
			if ( _orientation == ProgressOrientation.Horizontal )
			{
				if ( unLimit )
					moved = MoveByValueZone(_sensivity * offset.x,transform.localPosition.x,scrollZone.width*_unLimitedZonePersent,out offsetX);
				else
					moved = MoveByValue(_sensivity * offset.x,transform.localPosition.x,out offsetX);
			}
			else if ( _orientation == ProgressOrientation.Vertical )
			{
				if ( unLimit )
					moved = MoveByValueZone(_sensivity * offset.y,transform.localPosition.y,scrollZone.height*_unLimitedZonePersent,out offsetY);
				else
					moved = MoveByValue(_sensivity * offset.y,transform.localPosition.y,out offsetY);
			}

			if ( _saveOffset && moved )
			{
				_lastOffsetScroll = offsetY + offsetX;
			}

			// Translates in world space while the limits are checked against localPosition, and
			// runs even when a clamped step returned false. CalculationProgress then updates
			// Progress and the listeners.
			transform.Translate(offsetX,offsetY,0,Space.World);
			CalculationProgress();

			return moved;
		}

		protected override void OnDrawGizmosSelected()
		{
			if (IsVisible)
			{
				Gizmos.color = Color.red;
				Gizmos.DrawWireCube(new Vector3(scrollZone.x,scrollZone.y,0),new Vector2(scrollZone.width,scrollZone.height));
				if ( HaveBoundTouch )
				{
					Gizmos.color = Color.white;
					Gizmos.DrawWireCube(new Vector3(transform.position.x + boundTouch.center.x,transform.position.y + boundTouch.center.y,0)
					                    ,new Vector2(boundTouch.size.x,boundTouch.size.y));
				}
			}
		}
	}


}
