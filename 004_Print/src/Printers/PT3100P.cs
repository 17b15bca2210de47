/*
 * Sets up a model on ESCPrinter, changing only its default name and right-aligned output.
 */
using RFID;
using Print.Printers.Categorys;

namespace Print.Printers
{
    /// <summary>
    /// PT-3100P打印机
    /// </summary>
    public class PT3100P : ESCPrinter
    {
        public PT3100P(string vPath)
            : base(vPath)
        {

        }

        protected override void InitializeDefaultProperty()
        {
            // The base defaults stay in effect except for the two values set after this.
            base.InitializeDefaultProperty();
            DefaultName = "PT-3100P";
            PrintPosition = PrintPosition.Right;
        }
    }
}
