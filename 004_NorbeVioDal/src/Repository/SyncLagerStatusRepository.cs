/*
 * Refills the SyncLagerStatus table from EgetLager. ClearAllData empties the table and
 * TransferData copies every EgetLager row into it, so calling both in that order replaces its
 * contents.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class SyncLagerStatusRepository : BaseRepositoryAsync<SyncLagerStatus>, ISyncLagerStatusRepository
    {
        public void ClearAllData()
        {
            var sql = $"DELETE FROM {nameof(SyncLagerStatus)}";
            Execute(sql);
        }

        public void TransferData()
        {
            // The INSERT has no column list, so the selected columns must match the column order
            // of SyncLagerStatus. For counted items, the stock is CountQuantity and the flag keeps
            // bit 0 of Lagerstyres plus 10: 3 becomes 11, while an uncounted 3 becomes 1.
            var sql = "INSERT INTO SyncLagerStatus SELECT VareNummer, " +
                            "FR_Grossist, " +
                            "Beskrivelse, " +
                            "Enhet, " +
                            "Pris, " +
                            "MVASats, " +
                            "CASE WHEN IsCounted = 1 THEN CountQuantity " +
                            " ELSE Beholdning END, " +
                            "BeholdningMaks, " +
                            "BeholdningMin, " +
                            "CASE WHEN IsCounted = 1 THEN " +
                            " (Lagerstyres & 1) + 10 " +
                            "ELSE Lagerstyres & 1 END, " +
                            "BestillingsEnhet, " +
                            "VareNummer2, " +
                            "VareGruppe, " +
                            "KostPris, " +
                            "URL, " +
                            "DatoSistBrukt " +
                    "FROM EgetLager";
            Execute(sql);
        }
    }
}
