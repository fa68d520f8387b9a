using UnityEngine;
using System;
using System.Xml;
using UIEditor.ID;
using UIEditor.Act;

namespace UIEditor.Node{
	// action event
	public enum ActionEvent{
		/// <summary>
		/// OnBegan is 0, so an ActionEvent left at its default means the began event.
		/// </summary>
		OnBegan = 0,
		OnEnd = 1,
	}
	
	// checkbox state
	public enum CheckboxState{
		/// <summary>
		/// UnChecked is 0, so a CheckboxState left at its default reads as unchecked.
		/// </summary>
		UnChecked = 0,
		Checked = 1,
	}	
	
	// button state
	public enum ButtonState{
		/// <summary>
		/// Values start at 1, so default(ButtonState), as in an unset field, is 0 and names no
		/// state; assign one explicitly.
		/// </summary>
		Default = 1,
		Pressed = 2,
		Focus = 3,
		Disable = 4,
	}
	
	// progress orientation
	public enum ProgressOrientation{
		/// <summary>
		/// Starts at 1 like ButtonState, so an unassigned ProgressOrientation is 0 and is neither
		/// horizontal nor vertical.
		/// </summary>
		Horizontal = 1,
		Vertical = 2
	}
	
    // a call or instruction execut with action
    // this call allow be activate with event: touchpoint, hold, swipe ...
    // the event process by view
	public interface ICall{
		
		string ActionIdWithStore{get;set;}
		/// whether this call allow store attribute
		bool AllowActionStore{get;set;}
		/// the attribute name
		string ActionName{get;set;}
		/// the attribute value
		string ActionValue{get;set;}
		/// run the action
		void RunCall();
		/// the View, means the container contain this interface
		/// for this call active can go to disable parent component
		View ConnectionView();	
		/// Gets or sets the event handler.
		/// For using callback function without event
		NodeContainer.functionDelegate EventHandler{get;set;}		
	}
	
	// touchable interface for Touchable object
	public interface	ITouchable{
		/// <summary>
		/// Determines whether this instance is point in bound the specified point.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance is point in bound the specified point; otherwise, <c>false</c>.
		/// </returns>
		/// <param name='point'>
		/// The point to test.
		/// </param>
		bool IsPointInBound(Vector2 point);
		/// <summary>
		/// Gets the touchable bound.
		/// </summary>
		/// <returns>
		/// The touchable bound.
		/// </returns>
		Bounds GetTouchableBound();
		/// <summary>
		/// Determines whether this instance is touchable.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance is touchable; otherwise, <c>false</c>.
		/// </returns>
		bool IsTouchable{get;set;}
		
		/// TouchBegan, texture scale relative x and y, bottom-left is (0,0), top-right is (1,1)
		bool TouchBegan(Vector2 touchPoint);
		/// TouchMove
		bool TouchMove(Vector2 touchPoint);
		/// TouchEnd
		void TouchEnd(Vector2 touchPoint);
		/// TouchCancel
		void TouchCancel(Vector2 touchPoint);
	}
	
	// languane
	public interface ILanguage{
		bool	AllowMultiLanguage{get;set;}
		string	LanguageKey{get;set;}
		string	LanguageText{get;set;}
		
		/// localize now
		void	Localize();
	}
	
	/// <summary>
	/// IChecke interface
	/// and the direct subclass is - UEButton 
	/// </summary>
	public interface IChecke{
		CheckboxState CheckedState{get;set;}
		bool IsChecked{get;}
		
		void SetCheckedAction(NodeContainer.functionDelegate fD);
	}
	
	/// <summary>
	/// IProgress inferface used for all progress node
	/// </summary>
	public interface IProgress{
		/// get/set the progress
		float Progress{get;set;}
		
		/// add/remove a listener for progress data
		void AddListener(MonoBehaviour listener);
		void RemoveListener(MonoBehaviour listener);
		
		/// get/set the progress orientation
		ProgressOrientation ProgressOrientation{get;set;}
		
	}
	
	/// <summary>
	/// IStorage inferface
	/// For allow the node store the attribute for self
	/// </summary>
	public interface IStorage{
		void InitPropertyWithXml(XmlNode node, string version);
	}
	
	/// <summary>
	/// Internal, so only code in this assembly can see or implement it, while the public interfaces
	/// here are open to others.
	/// </summary>
	internal interface IRelative{
		bool IsAllow{get;set;}
		Vector2	Position{get;set;}
		Vector2	Size{get;set;}
	}
	
	/// <summary>
	/// IFloatSize inferface
	/// For all container supported float container size
	/// </summary>
	internal interface IFloatSize{
		bool IsFloatSize{get;set;}
		
		Bounds FloatSize{get;}
		Bounds CurrentSize{get;}
		
		/// reduce the size with size this will not going to update the view
		bool ReduceSize(Vector2 size);
		
		bool ReduceSize(float scale);
	}
}
