/*
 * Holds the text and the optional cancel-button settings of one loading dialog. Each instance gets
 * a fresh Guid, and equality compares only that Id. Updating the text therefore keeps an instance
 * equal to itself, while two instances with identical text are never equal.
 */
using System;

namespace LANLAVIO.MobileDialog.Internal
{
	internal class LoadingOptions : IEquatable<LoadingOptions>
	{
		public LoadingOptions(string title, string message, string cancelText = null, Action cancelAction = null)
		{
            Id = Guid.NewGuid();

			Title = title ?? throw new ArgumentNullException(nameof(title));
			Message = message ?? throw new ArgumentNullException(nameof(message));

			CancelText = cancelText;
			CancelAction = cancelAction;
		}

        public Guid Id { get; }

		public bool HasButton => CancelText != null && CancelAction != null;

        public string Title { get; private set; }

		public string Message { get; private set; }

		public string CancelText { get; }

		public Action CancelAction { get; }

		#region Mutations 

		/// <summary>
		/// A null title keeps the current one; the message is replaced without the null check the
		/// constructor applies.
		/// </summary>
		internal void UpdateText(string message, string title = null)
		{
		    Message = message;
            if (title != null) {

                Title = title;
            }
        }

		#endregion

		#region IEquatable<LoadingOptions>

		public bool Equals(LoadingOptions other)
        {
            return Id == other.Id;
        }

        #endregion
    }
}
