/*
 * Parses six command-line arguments into a Compliance VIC 90 record, runs the record validator
 * over it, and prints the outcome. Numbers are read with the invariant culture, so the same input
 * gives the same values on any machine. The program prints "valid" when the results report valid,
 * and then one "key: message" line for each result, since the loop runs either way.
 */
using System;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Zentevik.Obtedex.TherapyDataContainers;
using Zentevik.Obtedex.TherapyParsing.Validation;

namespace ComplianceVIC90Example
{
    /// <summary>
    /// Validates a Compliance VIC 90 record given on the command line and prints the results.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Fewer than six arguments prints the usage and exits with 1; arguments past the sixth
            // are ignored.
            if (args.Length < 6)
            {
                Console.WriteLine("usage: ComplianceVIC90Example <day code> <90-Day Days > 4> <Best 30-Day Index> <Best 30-Day Days > 4> <90-Day Days > 0> <average therapy hours>");
                return 1;
            }

            // int.Parse and double.Parse throw on text that is not a number, so bad input ends the
            // program with an exception rather than the usage line; for example "4.0" given for an
            // int field throws.
            ComplianceVIC90RawData record = new ComplianceVIC90RawData
            {
                DayCode = int.Parse(args[0], CultureInfo.InvariantCulture),
                NinetyDayDaysGreaterThanFour = int.Parse(args[1], CultureInfo.InvariantCulture),
                BestThirtyDayIndex = int.Parse(args[2], CultureInfo.InvariantCulture),
                BestThirtyDayDaysGreaterThanFour = int.Parse(args[3], CultureInfo.InvariantCulture),
                NinetyDayDaysGreaterThanZero = int.Parse(args[4], CultureInfo.InvariantCulture),
                AverageTherapyHours = double.Parse(args[5], CultureInfo.InvariantCulture)
            };

            ValidationResults results = new ComplianceVIC90RawDataValidator().Validate(record);
            if (results.IsValid)
            {
                Console.WriteLine("valid");
            }
            foreach (ValidationResult result in results)
            {
                Console.WriteLine(result.Key + ": " + result.Message);
            }
            // Returns 0 even when validation reports problems; only a short argument list returns
            // 1.
            return 0;
        }
    }
}
