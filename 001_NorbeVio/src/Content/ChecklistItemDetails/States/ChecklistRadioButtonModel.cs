/*
 * Radio-button entry carrying a numeric State. Checked and Enabled together select one of four
 * icons, and ForceDisabled can turn Enabled off without changing the stored flag. CheckIt checks
 * the button and raises ItemChecked, and it can run only while Enabled reads true.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.ChecklistItemDetails.States
{
	public class ChecklistRadioButtonModel : ViewModelBase
	{
		private bool _checked;
		private bool _forceDisabled;
		private bool _enabled;
		private string _icon;
		private string _text;

		public event EventHandler ItemChecked;

		public bool Checked
		{
			get => _checked;
			private set => SetField(ref _checked, value);
		}

		public bool ForceDisabled
		{
			get => _forceDisabled;
			// Enabled depends on this flag, so the icon is recomputed from it.
			set
			{
				_forceDisabled = value;

				RefreshIcon();
			}

		}

		public bool Enabled
		{
			// While ForceDisabled is set this reads false, even when _enabled is true.
			get => _enabled && !ForceDisabled;
			set
			{
				if (SetField(ref _enabled, value))
				{
					RefreshIcon();
				}
			}
		}

		public string Icon
		{
			get => _icon;
			set => SetField(ref _icon, value);
		}

		public string Text
		{
			get => _text;
			set => SetField(ref _text, value);
		}

		public int State { get; set; }

		public ICommand CheckIt { get; protected set; }

		public ChecklistRadioButtonModel(string text, int state)
		{
			// Set on the field before RefreshIcon, so the first icon is an enabled one.
			_enabled = true;
			Text = text;
			State = state;
			CheckIt = new CustomCommand(() => SetChecked(true, true), () => Enabled);

			RefreshIcon();
		}

		/// <summary>
		/// Checked has a private setter, so this is the way to change it from outside. needNotify
		/// is true only from CheckIt, so callers in code stay silent by default; the work is
		/// synchronous.
		/// </summary>
		public Task SetChecked(bool value, bool needNotify = false)
		{
			Checked = value;

			RefreshIcon();

			if (needNotify)
			{
				OnItemChecked();
			}

			return Task.CompletedTask;
		}

		/// <summary>
		/// The four conditions cover every Enabled and Checked pair, so exactly one branch sets the
		/// icon.
		/// </summary>
		public void RefreshIcon()
		{
			if (Enabled && Checked)
			{
				Icon = Resource.Graphics.Controls.RadioOnEnabled;
			}

			if (Enabled && !Checked)
			{
				Icon = Resource.Graphics.Controls.RadioOffEnabled;
			}

			if (!Enabled && Checked)
			{
				Icon = Resource.Graphics.Controls.RadioOnDisabled;
			}

			if (!Enabled && !Checked)
			{
				Icon = Resource.Graphics.Controls.RadioOffDisabled;
			}
		}

		protected virtual void OnItemChecked()
		{
			ItemChecked?.Invoke(this, EventArgs.Empty);
		}
	}
}
