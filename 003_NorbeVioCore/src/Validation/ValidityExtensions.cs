using System;

namespace NorbeVio.Core.Validation
{
	public static class ValidityExtensions
	{
		/// <summary>
		/// Subscribes for changes in validity, evaluates given <see cref="IValidity"/> instance
		/// and executes given <see cref="Action"/> instance on current and future validity changes.
		/// This function is of type <see cref="Action"/> since using <see cref="Action{IValidity}"/> allows developers
		/// to access validatable objects which may contain other properties which will change in the meantime.
		/// </summary>
		/// <param name="validity">Validity evaluator</param>
		/// <param name="evaluateIsValid"><see cref="Action"/> for evaluating validity of <see cref="IValidity"/> instance</param>
		public static void SubscribeValidityChange(this IValidity validity, Action evaluateIsValid)
		{
			if (validity == null)
				throw new ArgumentNullException(nameof(validity));

			if (evaluateIsValid == null)
				throw new ArgumentNullException(nameof(evaluateIsValid));

			// The handler stays attached for the life of validity. Nothing here removes it.
			validity.IsValidChanged += (sender, args) => evaluateIsValid.Invoke();
			// Runs once right away, so the caller's state matches the current validity before any
			// change.
			evaluateIsValid.Invoke();
		}
	}
}
