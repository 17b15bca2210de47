/*
 * Declares delegates that supply, for a page number, that page's bitmap, RFID bytes, carving paths
 * or WPF element.
 */
using Carving;
using System.Drawing;
using System.Windows;
using Utils;

namespace Print
{
    public delegate Bitmap GetPrintImageHandler(int pageNumber);
   
    public delegate byte[] GetRFIDDataHandler(int pageNumber);
    public delegate CarvingInfo GetCarvingPathsHandler(int pageNumber);
    public delegate UIElement GetPrintUIHandler(int pageNumber);
   
   
}
