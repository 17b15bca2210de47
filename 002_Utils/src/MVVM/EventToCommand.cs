/*
 * Declares EventToCommand in Utils.MVVM; the class has no members.
 */
using System.Windows;

namespace Utils.MVVM
{
    public class EventToCommand
    {
    }
}
