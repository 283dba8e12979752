// Stand-in for DevExpress.Xpf.Editors: TextEdit, PasswordBoxEdit and SpinEdit with their EditValue /
// Value properties and the Spin event, as thin classes on WPF's TextBox and PasswordBox.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace DevExpress.Xpf.Editors
{
	/// <summary>
	/// Derives from WPF's TextBox here, so all TextBox members are open to callers; DevExpress's
	/// TextEdit derives from its own BaseEdit instead.
	/// </summary>
	public class TextEdit : TextBox
	{
		public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
			"EditValue", typeof(object), typeof(TextEdit),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnEditValueChanged));

		public object EditValue
		{
			get { return GetValue(EditValueProperty); }
			set { SetValue(EditValueProperty, value); }
		}

		private static void OnEditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var edit = (TextEdit)d;
			var text = Convert.ToString(e.NewValue, CultureInfo.CurrentCulture) ?? string.Empty;
			if (edit.Text != text)
				edit.Text = text;
			edit.OnEditValueChanged(e.NewValue);
		}

		protected virtual void OnEditValueChanged(object newValue)
		{
		}

		protected override void OnTextChanged(TextChangedEventArgs e)
		{
			base.OnTextChanged(e);
			var current = Convert.ToString(EditValue, CultureInfo.CurrentCulture) ?? string.Empty;
			if (current != Text)
				EditValue = Text;
		}
	}

	public class PasswordBoxEdit : ContentControl
	{
		public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
			"EditValue", typeof(object), typeof(PasswordBoxEdit),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnEditValueChanged));

		private readonly PasswordBox _box = new PasswordBox();

		public PasswordBoxEdit()
		{
			Content = _box;
			_box.PasswordChanged += (s, e) =>
			{
				if ((EditValue as string ?? string.Empty) != _box.Password)
					EditValue = _box.Password;
			};
		}

		public object EditValue
		{
			get { return GetValue(EditValueProperty); }
			set { SetValue(EditValueProperty, value); }
		}

		private static void OnEditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var edit = (PasswordBoxEdit)d;
			var text = e.NewValue as string ?? string.Empty;
			if (edit._box.Password != text)
				edit._box.Password = text;
		}
	}

	public class SpinEventArgs : RoutedEventArgs
	{
		public SpinEventArgs(bool isSpinUp)
		{
			IsSpinUp = isSpinUp;
		}

		public bool IsSpinUp { get; }
	}

	public delegate void SpinEventHandler(object sender, SpinEventArgs e);

	/// <summary>A numeric text box: Up/Down keys and the mouse wheel step Value by Increment.</summary>
	public class SpinEdit : TextEdit
	{
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
			"Value", typeof(decimal), typeof(SpinEdit),
			new FrameworkPropertyMetadata(0m, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

		public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(
			"Increment", typeof(decimal), typeof(SpinEdit), new PropertyMetadata(1m));

		public decimal Value
		{
			get { return (decimal)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

		public decimal Increment
		{
			get { return (decimal)GetValue(IncrementProperty); }
			set { SetValue(IncrementProperty, value); }
		}

		public event SpinEventHandler Spin;

		public SpinEdit()
		{
			EditValue = Value;
		}

		private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var edit = (SpinEdit)d;
			if (!Equals(edit.EditValue, e.NewValue))
				edit.EditValue = e.NewValue;
		}

		protected override void OnEditValueChanged(object newValue)
		{
			decimal value;
			if (newValue is decimal)
				value = (decimal)newValue;
			else if (!decimal.TryParse(Convert.ToString(newValue, CultureInfo.CurrentCulture), NumberStyles.Number, CultureInfo.CurrentCulture, out value))
				return;
			if (Value != value)
				Value = value;
		}

		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			base.OnPreviewKeyDown(e);
			if (e.Key == Key.Up || e.Key == Key.Down)
			{
				DoSpin(e.Key == Key.Up);
				e.Handled = true;
			}
		}

		protected override void OnMouseWheel(MouseWheelEventArgs e)
		{
			base.OnMouseWheel(e);
			if (IsKeyboardFocusWithin)
			{
				DoSpin(e.Delta > 0);
				e.Handled = true;
			}
		}

		private void DoSpin(bool up)
		{
			var args = new SpinEventArgs(up);
			Spin?.Invoke(this, args);
			if (!args.Handled)
				Value += up ? Increment : -Increment;
		}
	}
}
