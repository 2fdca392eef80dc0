using System;
using System.Drawing;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Security.Permissions;
using DravoTec.WinForms;

namespace DravoTec.WinForms.Annotation
{
	/// <summary>
	/// Command IDs lie within FirstCommand..LastCommand; Selector shares its value with
	/// FirstCommand.
	/// </summary>
	public enum AnnCommandID
	{
		FirstCommand=25856,
		Reserved=26111,
		LastCommand=26112,
		Selector=25856,
		NewRectangle=25857,
		NewCircle=25858,
		NewArrow=25859,
		NewArc=25860,
		NewPicture=25861,
		NewText=25862,
		NewBalloon=25863,
		NewPolygon=25864,
		FillColor=25865,
		BorderColor=25866,
		Cut=25867,
		Copy=25868,
		Paste=25869,
		BringToFront=25870,
		SendToBack=25871,
		Group=25872,
		Ungroup=25873,
		FlipVertical=25874,
		FlipHorizontal=25875,
		RotateRight=25876,
		RotateLeft=25877,
		Attach=25878,
		Detach=25879,
		AttachCenter=25880,
		AttachElastic=25881,
		Lock=25882,
		Delete=25883,
		Object=25884,
		BorderWidth=25885,
		BorderStyle=25886,
		ChangeFont=25887,
		LoadPicture=25888
	}
	public enum AnnImageMode
	{
		Original,
		Stretch,
		Tile
	}
	public enum AnnObjCustCmd
	{
		RightClick
	}
	public delegate void AnnotationCommandEventHandler(object sender,AnnotationCommandEventArgs e);
	public delegate void AnnotationEventHandler(object sender,AnnotationEventArgs e);
	/// <summary>
	/// A command of the annotation toolbar, reported to the owner before it runs; setting
	/// Handled keeps a built-in command from running.
	/// </summary>
	public class AnnotationCommandEventArgs : EventArgs
	{
		int command;
		bool handled;

		public AnnotationCommandEventArgs(int command)
		{
			this.command = command;
		}

		public int Command
		{
			get { return command; }
		}

		public bool Handled
		{
			get { return handled; }
			set { handled = value; }
		}
	}
	/// <summary>
	/// The annotation object an event is about (created, clicked).
	/// </summary>
	public class AnnotationEventArgs : EventArgs
	{
		AnnotationObject obj;

		public AnnotationEventArgs(AnnotationObject obj)
		{
			this.obj = obj;
		}

		public AnnotationObject Object
		{
			get { return obj; }
		}
	}
	public enum AttachMode
	{
		None,
		Point,
		Elastic
	}
	public enum BalloonTailCorner
	{
		TopLeft,
		TopRight,
		BottomRight,
		BottomLeft
	}
	/// <summary>
	/// Size flags combine Size (64) with a direction bit: SizeUp 320 = 64 + 256, SizeRight 2112 =
	/// 64 + 2048.
	/// </summary>
	public enum HitFlag
	{
		NoHit=0,
		Move=16,
		Select=32,
		Size=64,
		SizeUp=320,
		SizeDown=576,
		SizeLeft=1088,
		SizeRight=2112,
		Multi=4096,
		Activate=8192,
		Modify=16384,
		Capture=32768,
		/// <summary>
		/// The handles at the two ends of an arrow: the start point drags the top-left corner, the
		/// end point the bottom-right one (SizeUp|SizeLeft and SizeDown|SizeRight, cross cursor 6).
		/// </summary>
		StartCap=1350,
		EndCap=2630,
		/// <summary>
		/// A new object is sized from its origin by dragging its bottom-right corner, as the end
		/// point of an arrow is; Move, Activate and the top/left edges stay clear so the press
		/// starts a resize.
		/// </summary>
		All=EndCap,
		/// <summary>
		/// Cursor is the low four bits (15), a mask below Move; it overlaps no single-bit flag
		/// (StartCap and EndCap carry cursor 6 in it).
		/// </summary>
		Cursor=15
	}
	public enum ObjType
	{
		None,
		Rect,
		Circle,
		Arrow,
		Arc,
		Picture,
		Text,
		Balloon,
		Group,
		Polygon
	}
	public enum StdAttr
	{
		Color,
		Border,
		BorderColor,
		BorderWidth,
		BorderStyle,
		Attach,
		Enable,
		Link,
		Visible,
		Pattern
	}
	enum ChartPicker
	{
		Slot0,
		Slot1,
		Slot2,
		Slot3,
		Slot4,
		Slot5,
		Slot6,
		Slot7,
		Slot8,
		Slot9,
		Slot10,
		Slot11,
		Slot12,
		Slot13,
		Slot14,
		Slot15,
		Slot16,
		Slot17,
		Slot18,
		Slot19,
		Slot20,
		Slot21,
		Slot22,
		Slot23,
		Slot24,
		Slot25,
		Slot26,
		Slot27,
		Slot28,
		Slot29,
		Slot30,
		Slot31,
		Slot32,
		Slot33,
		Slot34,
		Slot35
	}
	enum Step
	{
		Step0,
		Step1,
		Step2,
		Step3,
		Step4,
		Step5,
		Step6,
		Step7,
		Step8
	}
	enum Mode
	{
		Mode0,
		Mode1,
		Mode2,
		Mode3,
		Mode4,
		Mode5,
		Mode6,
		Mode7,
		Mode8,
		Mode9,
		Mode10,
		Mode11,
		Mode12,
		Mode13,
		Mode14
	}
	enum Level
	{
		Level0,
		Level1,
		Level2
	}
	enum Kind
	{
		Kind0,
		Kind1,
		Kind2
	}
}
