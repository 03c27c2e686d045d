// Stand-in for the Windows Runtime effect definition (Windows.Media.Effects): an effect's class id
// and the property set it was configured with.
using System.Globalization;
using System.Text;
using Windows.Foundation.Collections;

namespace Windows.Media.Effects
{
    public sealed class VideoEffectDefinition
    {
        public VideoEffectDefinition(string activatableClassId, PropertySet props)
        {
            ActivatableClassId = activatableClassId;
            Properties = props;
        }

        public string ActivatableClassId { get; }

        public PropertySet Properties { get; }

        /// <summary>
        /// The class id on one line, then one line for each property; a byte buffer is shown by
        /// its length.
        /// </summary>
        public override string ToString()
        {
            var text = new StringBuilder("effect " + ActivatableClassId + "\n");
            if (Properties != null)
            {
                foreach (var property in Properties)
                {
                    var buffer = property.Value as byte[];
                    string value = buffer != null ? "byte[" + buffer.Length + "]" : string.Format(CultureInfo.InvariantCulture, "{0}", property.Value);
                    text.Append("  " + property.Key + " = " + value + "\n");
                }
            }

            return text.ToString();
        }
    }
}
