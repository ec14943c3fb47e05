using System;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Zentevik.Obtedex.TherapyParsing.UDF;

namespace Zentevik.Obtedex.TherapyParsing.Validation
{
    using EventUDF = global::Zentevik.Obtedex.TherapyDataContainers.PTD.Events;
    using StatUDF = global::Zentevik.Obtedex.TherapyDataContainers.PTD.Statistics;
    using TherapyDataContainers = global::Zentevik.Obtedex.TherapyDataContainers;
    using TherapyDataContainerExceptions = global::Zentevik.Obtedex.TherapyDataContainers.Exception;

    /// <summary>
    /// Generic UDF download validator.
    /// </summary>
    public class UDFDownloadValidator : IUDFDownloadValidator
    {
        #region Constructor(s)
        /// <summary>
        /// Default constructor.
        /// </summary>
        public UDFDownloadValidator() : base() { }
        #endregion

        #region IUDFDownloadValidator implementation

        /// <summary>
        /// Hands a version 1 download to the version 1 validator, and any other download, null
        /// included, to the generic one.
        /// </summary>
        public override ValidationResults Validate(TherapyDataContainers.DataParsing.UDF.UDFDownload obj)
        {
            if (obj is TherapyDataContainers.DataParsing.UDF.UDFv1.UDFv1Download udfv1Download)
            {
                return UDFv1DownloadValidator.ValidateUDFv1Download(udfv1Download);
            }
            return UDFvNDownloadValidator.ValidateUDFvNDownload(obj);
        }

        #endregion
    }
}
