/*
 * Abstract, platform-neutral button that reads slot, stroke and key bindings from XML, places
 * itself inside a parent container's grid, takes fonts and colours from a cached button template
 * and passes clicks to the global engine. Text set through ParsedText is registered with a
 * GuiStringClass, so later changes come back through GuiSaysRedrawText. Each Text assignment also
 * checks for a hide marker and for a setcolor(...) command that recolours the layout. Subclasses
 * supply GenerateLayoutInstance, which is expected to assign m_Layout, as well as DoRepaint and
 * ButtonVisibleInUi. InitConstructor does the setup that needs a parent: it draws the button, sets
 * its text and wires up click and keyboard handlers.
 */
using System;
using NLog;
using NLog.Targets;

using OrderClient_New;

using TCoreLib;


namespace OsIndependentGuiLib
{
	public abstract class OsIndependentButton : OsIndependentUIItem
	{ 
		public delegate void ButtonClickedEventHandler(OsIndependentButton sender, PossibleClickType ClickType);

		/// <summary>
		/// XML attribute names that Load reads; each missing attribute becomes an empty string.
		/// </summary>
		private static string KeyString = "key";
		private static string SlotString = "slot";
		private static string SlotUpString = "slotup";
		private static string SlotDownString = "slotdown";
		private static string SlotLeftString = "slotleft";
		private static string SlotRightString = "slotright";


		
		/// <summary>
		/// Holds one slot, so the async click handler attached in InitConstructor runs one engine
		/// task at a time for this button.
		/// </summary>
		System.Threading.SemaphoreSlim semaphore = new System.Threading.SemaphoreSlim(1);
		/// <summary>
		/// Raised only by DoButtonAction. InitConstructor attaches exactly one engine handler,
		/// either the async one or the plain one.
		/// </summary>
		public event ButtonClickedEventHandler ButtonClicked = null;
		public const string TagName = "button"; 

		public static string TextString = "text";
		public static string TextDefaultValue = "";

		private I_OsIndependentGuiContainer m_Parent = null;
		protected I_ButtonBase m_Layout = null;

		/// <summary>
		/// An empty string means no key is bound; InitConstructor subscribes to the global keyboard
		/// only when this is non-empty.
		/// </summary>
		private string m_KeyboardButton = "";
		private string m_SlotClick = "";
		private string m_SlotStrokeLeft = "";
		private string m_SlotStrokeRight = "";
		private string m_SlotStrokeUp = "";
		private string m_SlotStrokeDown = "";
		/// <summary>
		/// The raw text as registered, kept so that the next ParsedText assignment can unregister
		/// it before registering the new value.
		/// </summary>
		private string m_ParsedText = TextDefaultValue;

		/// <summary>
		/// Created on the first ParsedText assignment.
		/// </summary>
		private GuiStringClass TextGuiString = null;

		private bool m_ToUpper = false;

		public abstract bool ButtonVisibleInUi { get; }

		/// <summary>
		/// The last setcolor argument applied, or "" when template colours are showing. It starts
		/// non-empty, so the first Text without setcolor restores the template colours once.
		/// </summary>
		private string OldChangeColorString = "xxx";


		public OsIndependentButton(	string name, 
		                           string categorystate, 
		                           string currentstate, 
		                           float xpos, 
		                           float ypos, 
		                           float width, 
		                           float height,
		                           string templatename,
		                           string key) : 
			base (	name, 
					categorystate, 
					currentstate, 
					xpos, 
					ypos, 
					width, 
					height,
					templatename)
		{
			// Only stores the key; the keyboard subscription happens in InitConstructor.
			KeyboardButton = key;
		}


		public OsIndependentButton() : base()
		{
		}
		
		public OsIndependentButton(System.Xml.XmlDocument Doc, System.Xml.XmlNode Node ) : base(Doc,Node)
		{
		}


		/// <summary>
		/// base.Load runs first, then the binding attributes are read, each defaulting to "".
		/// </summary>
		public override void  Load(System.Xml.XmlDocument Doc, System.Xml.XmlNode Node)
		{
			base.Load(Doc,Node);
			SlotClick = TXmlNode.GetAttribute(Doc, Node, SlotString , "");
			SlotStrokeLeft = TXmlNode.GetAttribute(Doc, Node, SlotLeftString , "");
			SlotStrokeRight = TXmlNode.GetAttribute(Doc, Node, SlotRightString , "");
			SlotStrokeUp = TXmlNode.GetAttribute(Doc, Node, SlotUpString , "");
			SlotStrokeDown = TXmlNode.GetAttribute(Doc, Node, SlotDownString , "");
			KeyboardButton = TXmlNode.GetAttribute(Doc, Node, KeyString , "");
		}


		public I_OsIndependentGuiContainer Parent
		{
			get { return m_Parent; }
			set { m_Parent = value; }
		}


		protected abstract void GenerateLayoutInstance();

		/// <summary>
		/// The getter creates the layout on first use. The setter disconnects the old layout's
		/// handler before replacing it, so at most one layout stays connected; assigning the same
		/// instance disconnects it and then reconnects it.
		/// </summary>
		protected I_ButtonBase Layout
		{
			get 
			{	
				if (m_Layout == null)
				{
					GenerateLayoutInstance();
				}
				return m_Layout; 
			}
			set 
			{
				if (m_Layout!=null) 
				{
					m_Layout.DisconnectHandler();
				}
				m_Layout = value;
				if (m_Layout != null) 
				{
					m_Layout.ConnectHandler();
				}
			}
		}


		/// <summary>
		/// Order matters here. Parent must be set before RedrawButton, which reads its resolution
		/// and grid. RedrawButton must run before ParsedText, so that ToUpper and the original
		/// colours come from the template before the text is processed.
		/// </summary>
		protected void InitConstructor(I_OsIndependentGuiContainer parent, string parsedtext)
		{

			
			Parent = parent;

			Layout.InitTitleLable();
			RedrawButton();
			
			ParsedText = parsedtext;




			// Only this named button, and only when the device asks for a backgrounded start, gets
			// the serialized async handler.
			if ((Name == "Main_KasseStarten_Btn") && Android_DeviceHardware.DoStartKasseBackgrounded())
			{ 
				ButtonClicked += async delegate (OsIndependentButton sender, PossibleClickType e)
				{
					try
					{
						// A second click waits here until the first awaited task finishes; the
						// finally block releases the slot even when the task throws.
						await semaphore.WaitAsync();
						// Visibility is checked after the slot is acquired, so a queued click is
						// dropped if the button was hidden in the meantime.
						if (Visible)
						{
							await OsIndependentMainEngine.GlobEngine.GetAsyncButtonClickedTask(sender, e);
						}
					}
					catch (Exception ex)
					{
						TLog.ErrorException("Async Button Click Exception:", ex);
					}
					finally
					{
						semaphore.Release();
					}

				};
			}
			else
			{
				ButtonClicked += OsIndependentMainEngine.GlobEngine.ButtonClickedHandler;
			}			


			// Buttons without a key never receive global key presses.
			if (KeyboardButton != "")
			{
				OsIndependentMainEngine.GlobEngine.GlobKeyboard.KeyPressed += GlobKeyboard_KeyPressed;

			}

		}

	

		public string KeyboardButton
		{
			get { return m_KeyboardButton; }
			set { m_KeyboardButton = value; }
		}

		public string SlotClick
		{
			get { return m_SlotClick; }
			set { m_SlotClick = value; }
		}

		public string SlotStrokeLeft
		{
			get { return m_SlotStrokeLeft; }
			set { m_SlotStrokeLeft = value; }
		}

		public string SlotStrokeRight
		{
			get { return m_SlotStrokeRight; }
			set { m_SlotStrokeRight = value; }
		}

		public string SlotStrokeUp
		{
			get { return m_SlotStrokeUp; }
			set { m_SlotStrokeUp = value; }
		}

		public string SlotStrokeDown
		{
			get { return m_SlotStrokeDown; }
			set { m_SlotStrokeDown = value; }
		}




	

		public bool ToUpper
		{
			get
			{
				return m_ToUpper;
			}
			set { m_ToUpper = value; }
		}
		
		/// <summary>
		/// Both branches register the new value and display the returned string with "|" turned
		/// into a line break, upper-cased when ToUpper is set. For example, "Pay|Now" with ToUpper
		/// shows "PAY\nNOW". The else branch first unregisters the previous raw value so its redraw
		/// callback stops.
		/// </summary>
		public string ParsedText
		{
			get { return m_ParsedText; }
			set 
			{ 
				if (TextGuiString == null)
				{
					TextGuiString = new GuiStringClass();
					m_ParsedText = value;
					if (ToUpper)
					{
						Text = TextGuiString.RegisterString(value, GuiSaysRedrawText).Replace("|", "\n").ToUpper();
					}
					else
					{
						Text = TextGuiString.RegisterString(value, GuiSaysRedrawText).Replace("|", "\n");
					}
				}
				else
				{
					TextGuiString.UnRegisterString(m_ParsedText, GuiSaysRedrawText);
					m_ParsedText = value;
					if (ToUpper)
					{
						Text = TextGuiString.RegisterString(value, GuiSaysRedrawText).Replace("|", "\n").ToUpper();
					}
					else
					{
						Text = TextGuiString.RegisterString(value, GuiSaysRedrawText).Replace("|", "\n");
					}
				}
			}
		}


		/// <summary>
		/// Callback passed to GuiStringClass; it applies the same "|" to line-break and upper-case
		/// rules as ParsedText.
		/// </summary>
		public void GuiSaysRedrawText(string value)
		{
			if (ToUpper)
			{
				Text = value.Replace("|", "\n").ToUpper();
			}
			else
			{
				Text = value.Replace("|", "\n");
			}
		}



		static public float CornerRadiusDefaultValue = 8;
		static public float FrameWidthDefaultValue = 5;
		static public float FontSizeDefaultValue = 24;
		static public string FontNameDefaultValue = "undefined";

		/// <summary>
		/// Returns the text to display. When "setcolor(" (matched case-insensitively) and ")" are
		/// present, the text before the command and the text after the first ")" are joined, and
		/// the argument between the brackets is split on '/'. The first part colours the background
		/// and both gradient ends, which flattens any gradient; the second part colours the text.
		/// </summary>
		private string SetColorOfButtonDependingOfText(string NewTextValue)
		{
			string ResultString = NewTextValue;


			if (NewTextValue.ToLower().Contains("setcolor(") && NewTextValue.Contains(")"))
			{
				// text contains a color like setcolor(ff0000/00ff00) = green text on red background
				// dont display this setcolor  string in the title label

				int SetCoutPosition = NewTextValue.ToLower().IndexOf("setcolor(");

				String NewTextValuePart1 = NewTextValue.Substring(0, SetCoutPosition);
				String LocalSubPart = NewTextValue.Substring(SetCoutPosition);
				LocalSubPart = TConvertClass.VorKomma(LocalSubPart, ")") + ")";

				ResultString = NewTextValuePart1 + TConvertClass.NachKomma(NewTextValue, ")");

				LocalSubPart = TConvertClass.NachKomma(LocalSubPart, "(");
				LocalSubPart = TConvertClass.VorKomma(LocalSubPart, ")");

				char[] delimiterChars = { '/' };
				string[] words = LocalSubPart.Split(delimiterChars);


				// Any other number of parts leaves the colours unchanged, but the command is still
				// removed from the returned text.
				if (words.Length == 2)
				{
					// Skips the layout calls and the refresh when the same argument was already
					// applied.
					if (LocalSubPart != OldChangeColorString)
					{
						Layout.SetBackgroundColor(new TColor(words[0]));
						Layout.SetGradStart(new TColor(words[0]));
						Layout.SetGradEnd(new TColor(words[0]));
						Layout.SetTextColor(new TColor(words[1]));
						Layout.ForceRefresh();

						// Remember that Button should not be changed again with the same color
						OldChangeColorString = LocalSubPart;
					}
				}
			}
			else // currently no setcolor command in Text
			{
				// When the command disappears, the template colours are put back once and ""
				// records that no override is active.
				if (OldChangeColorString != "")
				{
					OldChangeColorString = "";
					Layout.SetBackgroundColor(OrgBackColor);
					Layout.SetGradStart(OrgBackColor);
					Layout.SetGradEnd(OrgBackColor);
					Layout.SetTextColor (OrgTextColor);
					Layout.ForceRefresh();
				}
			}
			return ResultString;
		}

		/// <summary>
		/// Compares the current text with the new one and changes Visible only when the marker
		/// (matched case-insensitively) is added or removed. Visibility set elsewhere is left alone
		/// when the marker's presence does not change. This must run before the new text reaches
		/// the layout, because Text still returns the old text here.
		/// </summary>
		protected void SetVisibleStateDependingOfText(string NewTextValue)
		{
			if (Text != null)
			{
				if (Text.ToLower().Contains("XXHideThisButtonXX".ToLower()) &&
					(!NewTextValue.ToLower().Contains("XXHideThisButtonXX".ToLower())))
				{
					// show the button again, when the special text is removed from the button-text
					Visible = true;
				}

				if (!Text.ToLower().Contains("XXHideThisButtonXX".ToLower()) &&
					(NewTextValue.ToLower().Contains("XXHideThisButtonXX".ToLower())))
				{
					Visible = false;
					// hide the button, when the special text is added to the button-text
				}
			}
		}

		/// <summary>
		/// Grid units are converted to pixels as resolution × position / grid size. For example,
		/// GetXRes 800, GridWidth 1000 and XPos 250 give XPixels 200.
		/// </summary>
		protected void RedrawButton()
		{
			XPixels = (float)(Parent.GetXRes() * (XPos / Parent.GridWidth));
			YPixels = (float)(Parent.GetYRes() * (YPos / Parent.GridHeight));
			PixelWidth = (float)(Parent.GetXRes() * (Width / Parent.GridWidth));
			PixelHeight = (float)(Parent.GetYRes() * (Height / Parent.GridHeight));
			Layout.SetFrame(XPixels, YPixels, PixelWidth, PixelHeight);
			

			// All styling below comes from the template named by TemplateName.
			ButtonTemplate mytemp = OsIndependentMainEngine.GlobEngine.ButtonTemplateCache.FindOrCreate(TemplateName);

			ToUpper = mytemp.ToUpper;

			Layout.SetFontSize((float)(OsIndependentMainEngine.GlobEngine.CalculatePlatformFontscale(mytemp.FontSize)));
			Layout.SetFontName(mytemp.FontName);
			Layout.SetTextAlignment(mytemp.Alignement);

			// The original colours are kept so that SetColorOfButtonDependingOfText can undo a
			// setcolor override.
			OrgTextColor = GetColorByName(mytemp.TextColorName);
			Layout.SetTextColor(OrgTextColor);
			OrgBackColor = GetColorByName(mytemp.BackColorName);
			TColor BackColor = OrgBackColor;

			TColor BorderColor = GetColorByName(mytemp.BorderColorName);
			TColor GradStart;
			TColor GradEnd;
			// Without a gradient, both ends use the back colour; otherwise the first two of the
			// four computed colours are used.
			if (!mytemp.Gradient)
			{
				GradStart = BackColor;
				GradEnd = BackColor;
			}
			else
			{
				TColor L1, L2, L3, L4;
				TColor.CalcGradientColors(BackColor, out L1, out L2, out L3, out L4);
				GradStart = L1;
				GradEnd = L2;
			}

			Layout.SetBackgroundColor(BackColor);
			Layout.SetGradStart(GradStart);
			Layout.SetGradEnd(GradEnd);
			Layout.SetFrameColor(BorderColor);
			// The border width is scaled by the engine's factor, while the corner radius is used
			// unscaled.
			Layout.SetFrameWidth(mytemp.BorderWidth*(float)OsIndependentMainEngine.GlobEngine.BorderScaleFactor);
			Layout.SetCornerRadius((mytemp.CornerRadius));

			Layout.SetBitmapName(mytemp.BitmapName);
			Layout.SetRoundButton(mytemp.Round);

			DoRepaint();
		}

		protected abstract void DoRepaint();

		/// <summary>
		/// The getter returns the layout's text, which is the processed form with setcolor removed
		/// and line breaks in place. The setter checks visibility against the old text, then strips
		/// any colour command, then stores the result.
		/// </summary>
		public string Text
		{
			get
			{
				return Layout.GetCurrentText();
			}
			set
			{
				SetVisibleStateDependingOfText(value);
				string NewValue = SetColorOfButtonDependingOfText(value);
				Layout.SetCurrentText(NewValue);
			}
		}

		/// <summary>
		/// Delegates to the layout, so reading or setting it may create the layout through Layout.
		/// </summary>
		public override bool Visible
		{
			get
			{
				return Layout.GetVisible();
			}
			set
			{
				Layout.SetVisible(value);
			}
		}

		public enum PossibleClickType {NormalClick, StrokeLeft, StrokeRight, StrokeUp, StrokeDown};



		protected float XPixels = 0;
		protected float YPixels = 0;
		protected float PixelWidth = 0;
		protected float PixelHeight = 0;

		private TColor OrgBackColor;
		private TColor OrgTextColor;

		/// <summary>
		/// Reacts only to its own key. The first matching button that is visible in the UI sets the
		/// keyboard's flag, so later handlers for the same press return early, and it then acts as
		/// a normal click.
		/// </summary>
		private void GlobKeyboard_KeyPressed(string KeyCode)
		{

			if (KeyboardButton != KeyCode)
			{
				return;
			}

			if (OsIndependentMainEngine.GlobEngine.GlobKeyboard.KeyPressedFunctionAlreadyCalled)
			{
				return;  // dont allow more than one event, please
			}

			if (ButtonVisibleInUi)
			{
				TLog.Info("Keyboard Code:>" + KeyCode + "< Executes Button: >" + Name + "<");
				OsIndependentMainEngine.GlobEngine.GlobKeyboard.KeyPressedFunctionAlreadyCalled = true;
				DoButtonAction(PossibleClickType.NormalClick);
			}
		}
		



		/// <summary>
		/// The click type is forwarded unchanged. Clicks arriving before the engine reports that
		/// the screen has been open long enough are logged and dropped.
		/// </summary>
		public
			void DoButtonAction(PossibleClickType type)
		{
			if (OsIndependentMainEngine.GlobEngine.ScreenLongEnoughOpenToTouch())
			{
				if (ButtonClicked != null)
				{
					ButtonClicked(this,type);
				}
			}
			else
			{
				TLog.Info("Screen not Long enough Open for touch. Ignoring Button Click:" + Name);
			}
		}
	}

}
