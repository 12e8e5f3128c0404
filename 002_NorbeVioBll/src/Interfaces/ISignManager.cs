/*
 * Declares saving and loading signatures by context entity id and signature type, no-signature
 * reasons for a picker, and checklist signature labels. ISignatureManager separately exposes
 * whether anything remains to sign.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Interfaces;

namespace NorbeVio.Bll.Interfaces
{
    public interface ISignManager
    {
        void SaveSignature(SignatureModel model);

        List<NoSignatureReasonModel> GetNoSignatureReasonsForPicker();

        SignatureModel GetSignatureModel(int contextEntityId, SignatureType contextSignatureType);

        void SetChecklistRepository(IChecklistRepository checklistRepository);

        string GetChecklistSignatureLabel(int checklistId, bool usersSignature);
    }

    public interface ISignatureManager
    {
        bool HasAnythingToSign { get; }
    }
}
