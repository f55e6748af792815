/*
 * One watched feature: its id, parsed feature identifier and required flag.
 */
using Obrefen.Printers.Extensions.MetroDCA.Model;

namespace Obrefen.Printers.Extensions.Common.Data
{
    public class ObservedFeatureData
    {
        public string Id { get; set; }
        public FeatureIdentifierClr Feature { get; set; }
        public bool IsRequired { get; set; }
    }
}
