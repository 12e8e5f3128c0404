/*
 * Supplies the signature screen with per-case settings: title, button text, whether a signature is
 * required, whether the date is editable, whether the customer name must be validated and when a
 * no-signature reason may be chosen. The abstract base holds the SignatureModel and reads customer
 * name and signing date from it. Each subclass fixes these flags for one case: a single customer
 * signature, a customer signature over many items, a user signature, or a quote acceptance.
 */
using System;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.Signature
{
	public abstract class ISignatureViewModelDataProvider
	{
		public abstract string NavigationBarTitle { get;  }
		public abstract NoSignatureReasonModel NoSignatureReason { get;  }
		public abstract bool IsCustomerSignature { get; }
		public abstract bool CanSelectNoSignatureReason (bool hasSignature);
		public abstract bool IsSignatureRequired { get;  }
		public abstract bool DateEnabled { get; }
		public abstract bool CustomerNameValidationNeeded { get; }
		public abstract string OkButtonTitle { get; }

		/// <summary>
		/// Read by subclasses for model values; null for the multiple-item provider.
		/// </summary>
		protected SignatureModel Model;

		protected ISignatureViewModelDataProvider(SignatureModel model)
		{
			Model = model;
		}

		/// <summary>
		/// Virtual so a provider built without a model can return fixed values instead of reading
		/// Model.
		/// </summary>
		public virtual string CustomerName => Model.CustomerName;

		public virtual DateTime SignatureDateTime => Model.SigningDate;
	}

	public class BaseCustomerViewModelDataProvider : ISignatureViewModelDataProvider
	{
		public BaseCustomerViewModelDataProvider(SignatureModel model) : base(model)
		{
		}

		public override string NavigationBarTitle => SharedStrings.Signature_CustomerTitle;
		public override NoSignatureReasonModel NoSignatureReason => Model.NoSignatureReason;
		public override bool IsCustomerSignature => true;
		public override bool IsSignatureRequired => false;
		public override bool DateEnabled => true;
		public override bool CustomerNameValidationNeeded => true;
		public override string OkButtonTitle => SharedStrings.Common_OK;

		/// <summary>
		/// A no-signature reason is offered only while nothing has been drawn; once a signature
		/// exists the option is withdrawn.
		/// </summary>
		public override bool CanSelectNoSignatureReason(bool hasSignature)
		{
			return !hasSignature;
		}
	}

	public class MultipleCustomerViewModelDataProvider : ISignatureViewModelDataProvider
	{
		/// <summary>
		/// No single model backs a batch of items, so the base receives null, and CustomerName and
		/// SignatureDateTime are overridden so Model is never read.
		/// </summary>
		public MultipleCustomerViewModelDataProvider() : base(null)
		{
		}

		public override string NavigationBarTitle => SharedStrings.Signature_CustomerTitle;
		public override string CustomerName => string.Empty;
		public override NoSignatureReasonModel NoSignatureReason => null;
		public override DateTime SignatureDateTime => DateTime.MinValue;
		public override bool IsCustomerSignature => true;
		public override bool IsSignatureRequired => false;
		public override bool DateEnabled => true;
		public override bool CustomerNameValidationNeeded => true;
		public override string OkButtonTitle => SharedStrings.Common_OK;

		/// <summary>
		/// Batch signing never offers a no-signature reason.
		/// </summary>
		public override bool CanSelectNoSignatureReason(bool hasSignature)
		{
			return false;
		}
	}

	public class BaseUserViewModelDataProvider : ISignatureViewModelDataProvider
	{
		public BaseUserViewModelDataProvider(SignatureModel model) : base(model)
		{
		}

		public override string NavigationBarTitle => SharedStrings.Signature_UserTitle;
		public override NoSignatureReasonModel NoSignatureReason => null;
		public override bool IsCustomerSignature => false;
		public override bool IsSignatureRequired => false;
		public override bool DateEnabled => true;
		public override bool CustomerNameValidationNeeded => false;
		public override string OkButtonTitle => SharedStrings.Common_OK;

		public override bool CanSelectNoSignatureReason(bool hasSignature)
		{
			return false;
		}
	}

	public class QuoteViewModelDataProvider : ISignatureViewModelDataProvider
	{
		public QuoteViewModelDataProvider(SignatureModel model) : base(model)
		{
		}

		public override string NavigationBarTitle => SharedStrings.Signature_CustomerTitle;
		public override NoSignatureReasonModel NoSignatureReason => null;
		/// <summary>
		/// Quotes are the only case here that requires a signature and disables the date, and the
		/// OK button reads as an accept action.
		/// </summary>
		public override bool IsSignatureRequired => true;
		public override bool IsCustomerSignature => true;
		public override bool DateEnabled => false;
		public override bool CustomerNameValidationNeeded => true;
		public override string OkButtonTitle => SharedStrings.QuoteList_Accept;

		public override bool CanSelectNoSignatureReason(bool hasSignature)
		{
			return false;
		}
	}
}
