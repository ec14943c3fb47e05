/*
 * Gathers validation results for a generic UDF download: the stored errors of every invalid
 * packet, plus one warning for each device diagnostic in the Data category with code 1. A null
 * download yields an empty result set.
 */
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.UDF.UDFv1;
using Zentevik.Obtedex.TherapyParsing.UDF.Decoders.UDFv1;
using Zentevik.Obtedex.TherapyDataContainers.PTD;
using Zentevik.Obtedex.TherapyDataContainers.PTD.Events;
using Zentevik.Obtedex.TherapyDataContainers;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Zentevik.Obtedex.TherapyDataContainers.PTD.Statistics.Histogram;
using Zentevik.Obtedex.TherapyDataContainers.PTD.Statistics;
using Zentevik.Obtedex.TherapyDataContainers.PTD.Statistics.SessionSummary;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.UDF;
using Zentevik.Obtedex.TherapyDataContainers.Exception;
using Encore.Utilities;
namespace Zentevik.Obtedex.TherapyParsing.Validation
{
    /// <summary>
    /// Has a single static method and no state.
    /// </summary>
    internal class UDFvNDownloadValidator
    {
        public static ValidationResults ValidateUDFvNDownload(UDFDownload udfDownload)
        {
            ValidationResults results = new ValidationResults();

            if (udfDownload != null)
            {
                foreach (UDFPacket invalidPacket in udfDownload.InvalidPackets)
                {
                    results.AddAllResults(invalidPacket.Errors);
                }

                //check to see if the device sends diagnostics we need to investigate and flag them
                if (udfDownload.DeviceDiagnostics!=null)
                {
                    foreach (DeviceDiagnostic diagnostic in udfDownload.DeviceDiagnostics)
                    {
                        // Each matching diagnostic adds its own warning, so several such
                        // diagnostics give several identical results.
                        if (diagnostic.Category == DeviceDiagnosticCategory.Data && diagnostic.Code == 1)
                        {
                            // The message is the FirmwareAndProtocolMisaligned error type
                            // converted to text by Utility.ConvertEnumToString, the key is its
                            // enum name, and no target object is attached.
                            results.AddResult(new ValidationResult(Utility.ConvertEnumToString<UDFParserErrorType>(UDFParserErrorType.FirmwareAndProtocolMisaligned), null, UDFParserErrorType.FirmwareAndProtocolMisaligned.ToString(), ParserValidationResultSeverity.Warning.ToString(), null));
                        }
                    }
                }
            }

            return results;
        }
    }
}
