using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Automation.Provider;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Shapes;
using System.Linq;
using Windows.Foundation;
using Windows.System;
using Dalraro.Design;
using Dalraro.Localization;

namespace Dalraro.App.Main;

/// <summary>
/// ContentDialog in the app's look. The dialog comes from Dalraro.Design.Dialogs. Then: the app's
/// overlay and separator brushes, a title margin, the confirmation title role when asked for,
/// the app's own styling of the default button, and Enter invoking that default button.
/// </summary>
internal static class DialogLook
{
	public static ContentDialog Create(XamlRoot? root, string title, UIElement? body, string? primary = null, string? secondary = null, string close = "",double width = Design.Dialogs.Standard, bool defaultIsClose = false,bool confirmation=false)
	{
		// Parameters pass straight to the design dialog, so any default the caller picks there is
		// taken over by SetDefault below, not by the stock ContentDialog default.
		ContentDialog dialog=Design.Dialogs.Create(root,title,body,primary,secondary,close,width,defaultIsClose);
		var resources=dialog.Resources;

		resources["ContentDialogTopOverlay"]=Palette.Brush("DalraroSurface1Brush");
		resources["ContentDialogSeparatorBorderBrush"]=Palette.Brush("DalraroLineBrush");
		resources["ContentDialogTitleMargin"]=new Thickness(0,0,0,confirmation?10:14);

		if (confirmation&&dialog.Title is TextBlock heading)
		{
			heading.SetValue(Text.RoleProperty,"WinConfirmTitle");
		}

		// Must follow creation: SetDefault clears the stock DefaultButton and keeps the choice in
		// Tag, which the Opened and KeyDown handlers read back.
		SetDefault(dialog,dialog.DefaultButton);

		// The template buttons can only be found once the dialog is open, so focus waits for
		// Opened.
		dialog.Opened+=(_,_)=>FocusDefault(dialog);

		dialog.KeyDown+=(_,e)=>
		{
			// Only Enter acts, and only when a default was recorded in Tag; with None the key
			// falls through to the dialog.
			if (e.Key!=VirtualKey.Enter||dialog.Tag is not ContentDialogButton which||which==ContentDialogButton.None)
			{
				return;
			}

			// Invoking through the automation peer clicks the button the same way a user would, so
			// the dialog's own button events and closing still run; a disabled button is skipped
			// and Enter stays unhandled.
			if (Part(dialog,PartName(which)) is Button button&&button.IsEnabled&&FrameworkElementAutomationPeer.CreatePeerForElement(button) is IInvokeProvider invoke)
			{
				invoke.Invoke();
				e.Handled=true;
			}
		};

		return dialog;
	}

	/// <summary>
	/// The default button by styling only: the stock default is switched off and the chosen button
	/// is kept in the dialog's Tag and given the accent style.
	/// </summary>
	public static void SetDefault(ContentDialog dialog,ContentDialogButton which)
	{
		// Switching off the stock default keeps the built-in accent from showing on a second
		// button beside the styled one.
		dialog.DefaultButton=ContentDialogButton.None;
		dialog.Tag=which;

		Style primary=ButtonStyle(true);
		Style plain=ButtonStyle(false);
		dialog.PrimaryButtonStyle=which==ContentDialogButton.Primary?primary:plain;
		dialog.SecondaryButtonStyle=which==ContentDialogButton.Secondary?primary:plain;
		dialog.CloseButtonStyle=which==ContentDialogButton.Close?primary:plain;
	}

	public static void FocusDefault(ContentDialog dialog)
	{
		if (dialog.Tag is ContentDialogButton which&&which!=ContentDialogButton.None&&Part(dialog,PartName(which)) is Button button)
		{
			button.Focus(FocusState.Programmatic);
		}
	}

	private static string PartName(ContentDialogButton which)
	{
		// Any value other than Primary or Secondary maps to the close button's template part.
		return which switch{ContentDialogButton.Primary=>"PrimaryButton",ContentDialogButton.Secondary=>"SecondaryButton",_=>"CloseButton"};
	}

	private static Style ButtonStyle(bool isDefault)
	{
		TypeRole body=Text.Find("WinBody");

		// Both styles build on the app's resources; only the default gets the accent base, a 16
		// corner radius and bold weight, the others a 4 radius.
		var style=new Style(typeof(Button)){BasedOn=(Style)Application.Current.Resources[isDefault?"AccentButtonStyle":"DefaultButtonStyle"]};
		style.Setters.Add(new Setter(Control.CornerRadiusProperty,new CornerRadius(isDefault?16:4)));
		style.Setters.Add(new Setter(FrameworkElement.MinHeightProperty,32.0));
		style.Setters.Add(new Setter(Control.FontFamilyProperty,Text.FamilyFor(body)));
		style.Setters.Add(new Setter(Control.FontSizeProperty,Appearance.Scaled(body.Size)));
		style.Setters.Add(new Setter(Control.FontWeightProperty,isDefault?FontWeights.Bold:FontWeights.Normal));
		style.Setters.Add(new Setter(FrameworkElement.FocusVisualPrimaryBrushProperty,Palette.Brush("DalraroTextPrimaryBrush")));
		style.Setters.Add(new Setter(FrameworkElement.FocusVisualSecondaryBrushProperty,Palette.Brush("DalraroBgBrush")));
		style.Setters.Add(new Setter(ContentControl.ContentTemplateProperty,wrapping??=(DataTemplate)XamlReader.Load("<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"><TextBlock Text=\"{Binding}\" TextWrapping=\"Wrap\" TextAlignment=\"Center\" /></DataTemplate>"))); // a stock button truncates; the title wraps instead
		return style;
	}

	/// <summary>
	/// Parsed once on first use and shared by every button style afterwards.
	/// </summary>
	private static DataTemplate? wrapping;

	private static Button? Part(ContentDialog dialog,string name)
	{
		// The buttons are looked for inside the dialog first, then in the open popups of its
		// XamlRoot, since an open dialog may show in a popup; null when neither holds the part.
		if (TodayControls.Find<Button>(dialog,name) is Button inline)
		{
			return inline;
		}

		return dialog.XamlRoot is null?null:VisualTreeHelper.GetOpenPopupsForXamlRoot(dialog.XamlRoot).Select(p=>p.Child).OfType<UIElement>().Select(c=>TodayControls.Find<Button>(c,name)).FirstOrDefault(b=>b is not null);
	}

	/// <summary>
	/// Puts the label and a keycap for its key into the button, and gives the button that label as
	/// its accessible name and the key as its accelerator key.
	/// </summary>
	public static void Keycap(ContentDialog dialog,string buttonName,string label,string key)
	{
		if (Part(dialog,buttonName) is not Button button)
		{
			return;
		}

		var content=new StackPanel{Orientation=Orientation.Horizontal,Spacing=8};
		// Caps the label at the button's width minus MetricsX so it wraps beside the keycap;
		// before layout ActualWidth is 0 and the width stays open. Example: a 200 wide button
		// leaves the label 136.
		content.Children.Add(new TextBlock{Text=label,VerticalAlignment=VerticalAlignment.Center,TextWrapping=TextWrapping.Wrap,TextAlignment=TextAlignment.Center,MaxWidth=button.ActualWidth>0?button.ActualWidth-MetricsX:double.PositiveInfinity});
		content.Children.Add(new Design.Keycap{Text=key,VerticalAlignment=VerticalAlignment.Center});

		// Clears the wrapping template from ButtonStyle so the panel shows as itself and not
		// through a TextBlock binding.
		button.ContentTemplate=null;
		button.Content=content;
		AutomationProperties.SetName(button,label);
		AutomationProperties.SetAcceleratorKey(button,key);
	}

	/// <summary>Width the label leaves to the keycap and the button's padding.</summary>
	private const double MetricsX=64;
}
