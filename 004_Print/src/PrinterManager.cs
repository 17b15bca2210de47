using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using USB;
using Utils;

namespace Print
{
    /// <summary>
    /// 打印机管理：按设备目录（Linux的/sys/class/usbmisc）查找接入的打印机，每秒检查插拔
    /// </summary>
    public class PrinterManager : IPrinterManager
    {
        /// <summary>
        /// 设备目录：每个lpN子目录的uevent给出设备节点，device/ieee1284_id给出型号
        /// </summary>
        public static string DevicesFolder = "/sys/class/usbmisc";

        private static readonly Dictionary<string, IUsbDevice> _usbDevices = new Dictionary<string, IUsbDevice>();

        /// <summary>
        /// 同一路径始终返回同一个设备
        /// </summary>
        public static IUsbDevice GetUsbDevice(string vPath)
        {
            lock (_usbDevices)
            {
                IUsbDevice device;
                if (!_usbDevices.TryGetValue(vPath, out device))
                {
                    device = new UsbDevice(vPath);
                    _usbDevices[vPath] = device;
                }
                return device;
            }
        }

        private readonly Dictionary<string, IPrinter> _printers = new Dictionary<string, IPrinter>();

        public PrinterManager()
        {
            TimeUtil.TimeTick += (sender, e) => Refresh(true);
        }

        public event PrinterInsertedEventHandler PrinterInserted;

        public event PrinterRemovedEventHandler PrinterRemoved;

        public List<IPrinter> GetPrinters()
        {
            return Refresh(false);
        }

        private List<IPrinter> Refresh(bool raiseEvents)
        {
            var inserted = new List<IPrinter>();
            var removed = new List<IPrinter>();
            List<IPrinter> result;
            lock (_printers)
            {
                var attached = GetAttachedDevices();
                foreach (var path in _printers.Keys.Where(p => !attached.ContainsKey(p)).ToList())
                {
                    _printers[path].IsOnline = false;
                    removed.Add(_printers[path]);
                    _printers.Remove(path);
                }
                foreach (var device in attached)
                {
                    if (_printers.ContainsKey(device.Key))
                        continue;
                    var printer = CreatePrinter(device.Value, device.Key);
                    if (printer == null)
                        continue;
                    _printers[device.Key] = printer;
                    inserted.Add(printer);
                }
                result = _printers.Values.ToList();
            }
            if (raiseEvents)
            {
                removed.ForEach(p => PrinterRemoved?.Invoke(this, p));
                inserted.ForEach(p => PrinterInserted?.Invoke(this, p));
            }
            return result;
        }

        /// <summary>
        /// 设备节点路径 → 型号
        /// </summary>
        private static Dictionary<string, string> GetAttachedDevices()
        {
            var devices = new Dictionary<string, string>();
            if (!Directory.Exists(DevicesFolder))
                return devices;
            foreach (var folder in Directory.GetDirectories(DevicesFolder))
            {
                try
                {
                    var devName = File.ReadAllLines(Path.Combine(folder, "uevent"))
                        .FirstOrDefault(l => l.StartsWith("DEVNAME="));
                    var model = File.ReadAllText(Path.Combine(folder, "device", "ieee1284_id")).Split(';')
                        .FirstOrDefault(f => f.StartsWith("MDL:"));
                    if (devName != null && model != null)
                        devices["/dev/" + devName.Substring("DEVNAME=".Length).Trim()] = model.Substring("MDL:".Length).Trim();
                }
                catch (IOException)
                {
                    // 设备正在拔出，下次再检查
                }
            }
            return devices;
        }

        /// <summary>
        /// 创建Print.Printers中Name为该型号的打印机，没有对应的类时返回null
        /// </summary>
        private static IPrinter CreatePrinter(string model, string vPath)
        {
            Type[] types;
            try
            {
                types = typeof(Printer).Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // 缺少WPF时（非Windows）部分类型无法加载
                types = ex.Types;
            }
            var printerTypes = types.Where(t => t != null && t.Namespace != null && t.Namespace.StartsWith("Print.Printers")
                && !t.IsAbstract && typeof(Printer).IsAssignableFrom(t) && t.GetConstructor(new[] { typeof(string) }) != null);
            foreach (var type in printerTypes)
            {
                var printer = (Printer)Activator.CreateInstance(type, vPath);
                if (printer.Name == model)
                {
                    printer.ActualName = model;
                    printer.IsOnline = true;
                    return printer;
                }
            }
            return null;
        }
    }
}
