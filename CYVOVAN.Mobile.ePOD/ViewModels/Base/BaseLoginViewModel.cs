/*
 * Base for keypad-driven login screens. Digits typed on the keypad accumulate in CoreChars, and
 * reaching MaxChar calls Submit through the collection's change event. Init must run before any
 * key press, since it creates CoreChars and sets the default length of 4. ChangeView routes to the
 * next screen by account state.
 */
using System;
using System.Collections.ObjectModel;
using MvvmCross.Core.ViewModels;
using CYVOVAN.Mobile.Models;

namespace CYVOVAN.Mobile.ePOD.ViewModels.Base
{
	public class BaseLoginViewModel : BaseViewModel
	{
		ObservableCollection<char> coreChars;
		bool enableKeyPad;
		MvxCommand<int> onKeyPadCommand;
		MvxCommand onDeleteCommand;

		public string Title { get; set; }
		public ObservableCollection<char> CoreChars
		{
			get { return coreChars; }
			set
			{
				coreChars = value;
				RaisePropertyChanged(() => CoreChars);
			}
		}


		public int MaxChar { get; set; }
		public int CharCount;
		public bool EnableKeyPad
		{
			get { return enableKeyPad; }
			set
			{
				enableKeyPad = value;
				RaisePropertyChanged(()=>EnableKeyPad);
			}
		}

		public MvxCommand<int> OnKeyPadCommand => onKeyPadCommand ?? (onKeyPadCommand = new MvxCommand<int>(KeyPad_Clicked));

		public MvxCommand OnDeleteCommand => onDeleteCommand ?? (onDeleteCommand = new MvxCommand(Delete_Clicked));

		public void KeyPad_Clicked(int param)
		{
			// Takes the first character of the number's text: 7 gives '7', and 12 gives '1'.
			AddChar(param.ToString().ToCharArray()[0]);
		}

		public void Delete_Clicked()
		{
			DeleteChar();
		}

		public virtual void DeleteChar()
		{
			if (CoreChars.Count == 0) return;
			CoreChars.RemoveAt(CoreChars.Count - 1);
		}

		public virtual void AddChar(char c)
		{
			// Extra presses are ignored once the entry is full.
			if (CoreChars.Count == MaxChar) return;
			CoreChars.Add(c);
		}

		public virtual void Submit()
		{ }

		public virtual void Init()
		{
			// Sets the backing field directly, so no change notification is raised.
			enableKeyPad = true;
			Utility.Tools.CurrentFragment = this;

			if (MaxChar == 0)
				MaxChar = 4;
			
			CoreChars = new ObservableCollection<char>();
			CoreChars.CollectionChanged += OnCoreChanged;

		}
		/// <summary>
		/// Submit is called each time the count equals MaxChar after a change.
		/// </summary>
		public virtual void OnCoreChanged(object sender, EventArgs args)
		{
			if (CoreChars.Count == MaxChar)
			{
				Submit();
			}
		}

		public void ChangeView(AccountStateResponse state)
		{
			switch (state)
			{
				case AccountStateResponse.Needs_Registration:
					ShowViewModel<RegisterDeviceViewModel>();
					break;

				case AccountStateResponse.Needs_Activation:
					ShowViewModel<AlreadyRegisteredViewModel>();
					break;

				case AccountStateResponse.Needs_PasswordChanged:
					ShowViewModel<NewPasswordViewModel>();
					break;

				case AccountStateResponse.Needs_Login:
					ShowViewModel<LoginViewModel>();
					break;
				// Any other state, including values not listed above, goes to the retry screen.
				default:
					ShowViewModel<TryAgainLoginViewModel>();
					break;
			}
		}
	}
}
