/*
 * Holds a switch and a value for the new structure's tensile envelope; a new instance starts
 * disabled at 200, and the copy constructor duplicates both fields.
 */
namespace PELMEREX.Project
{
    public class EnvelopeTensile
    {
        /// <summary>
        /// definition of spacing
        /// </summary>
        public bool enabled;
        public double envelopeGTensile;

        public EnvelopeTensile()
        {
            enabled = false;
            envelopeGTensile = 200;
        }

        public EnvelopeTensile(EnvelopeTensile sourceEnvelopeTensile)
        {
            enabled = sourceEnvelopeTensile.enabled;
            envelopeGTensile = sourceEnvelopeTensile.envelopeGTensile;
        }
    }
}
