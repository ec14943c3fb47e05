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
    }
}
