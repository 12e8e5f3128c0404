/*
 * Implements ISignManager by forwarding each call unchanged to the manager held in _lazy, which
 * comes from the factory passed to the base constructor. No method adds logic, so return values,
 * nulls and exceptions all come from that inner manager.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;
using NorbeVio.Dal.Interfaces;

namespace NorbeVio.Bll.Managers
{
    public class SignManagerWrapper : ContainerObjectWrapper<ISignManager>, ISignManager
    {
        public void SaveSignature(SignatureModel model)
        {
            _lazy.Value.SaveSignature(model);
        }

        public List<NoSignatureReasonModel> GetNoSignatureReasonsForPicker()
        {
            return _lazy.Value.GetNoSignatureReasonsForPicker();
        }

        public SignatureModel GetSignatureModel(int contextEntityId, SignatureType contextSignatureType)
        {
            return _lazy.Value.GetSignatureModel(contextEntityId, contextSignatureType);
        }

        public void SetChecklistRepository(IChecklistRepository checklistRepository)
        {
            // Because the call is forwarded, the repository swap changes state in the shared inner
            // manager and so affects every later call through this wrapper.
            _lazy.Value.SetChecklistRepository(checklistRepository);
        }

        public string GetChecklistSignatureLabel(int checklistId, bool usersSignature)
        {
            return _lazy.Value.GetChecklistSignatureLabel(checklistId, usersSignature);
        }

        /// <summary>
        /// The factory is passed straight to ContainerObjectWrapper, which supplies _lazy.
        /// </summary>
        public SignManagerWrapper(Func<ISignManager> factory) : base(factory)
        { }
    }
}
