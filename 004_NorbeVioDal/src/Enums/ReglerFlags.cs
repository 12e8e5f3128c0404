/*
 * Rule bits combined in one integer. The bits 2, 64, 128 and 256 have no name.
 */
namespace NorbeVio.Dal.Enums
{
    using System;

    [Flags]
    public enum ReglerFlags
    {
        Utskrift = 1,
        MaaFyllesUt = 4,
        SjekkMateriell = 8,
        TilleggMaaFyllesUt = 16,
        FyllesUtForst = 32,
        BeskrivelseKreves = 512,
        MaaleverdiKreves = 1024,
        IkkeSkrivIkkeAktuelt = 2048,
        // Other names the code gives these bits.
        CommentIsMandatory = TilleggMaaFyllesUt,
        CommentIsMandatoryInFinishingTask = BeskrivelseKreves,
        ICanBeMandatory = FyllesUtForst,
        NumericInputIsMandatory = MaaleverdiKreves,
        ShowMaterialsAndHoursForDiscrepancyInputWithHandheld = SjekkMateriell,
        ValueIsMandatory = MaaFyllesUt
    }
}
