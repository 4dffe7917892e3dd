    /*
     * Handles events from the USB device object and reports its state. A status change sets
     * DeviceStatusChanged and, for a positive status code, closes all windows. A notification
     * signals the waiting event chosen by its first byte. USBStatusChecker maps attachment and
     * running mode to a DSW_TYPE value.
     */
    using System;

    using System.Windows;

    using USBCommCtrl;
    using DeviceConfigurationCtrl;
    using LanguageCtrl;

    using Microsoft.Win32;

    using System.Windows.Forms;

    using System.Runtime.Serialization.Formatters.Binary;


    using System.Windows.Controls;
namespace welnoRix
{
    public partial class MainWindow : Window
    {
        private void usbdev_OnDeviceStatusChanged(Object sender, DeviceStatusEventArgs param)
        {
            // The flag is set for every status change, including a status code of 0 or less.
            DeviceStatusChanged = true;
            if (param.StatusCode > 0)
            {
                CloseAllWindows();
            }
        }

        private void usbdev_OnMessageReceived(Object sender, MessageReceivedEventArgs message)
        {

        }

        private void usbdev_OnNewNotification(Object sender, NewNotificationEventArgs notification)
        {
            // Only the first byte is read. Codes 0x00, 0x03, 0x07 and 0x06 set entry 0 of their
            // event array, while 0x04, 0x05 and any other value do nothing.
            switch (notification.Notification[0])
            {
                #region Notifications
                case 0x00:
                    {
                        BootloaderEvents[0].Set();
                    }
                    break;
                case 0x03:
                    {
                        ProgramVerifyEvents[0].Set();
                    }
                    break;
                case 0x07:
                    {
                        WriteFlashEvents[0].Set();
                    }
                    break;
                case 0x04:
                    {
                    }
                    break;
                case 0x05:
                    {
                    }
                    break;
                case 0x06:
                    {
                        DeviceResetEvents[0].Set();
                    }
                    break;
                    #endregion
            }
        }

        private int USBStatusChecker()
        {
            // A detached device gives DSW_DISCONNECTED whatever its mode. An attached one gives
            // DSW_READY in application mode, DSW_UPDATE in boot mode and DSW_UNDEFINED otherwise.
            if (usbdev.IsDeviceAttached == true)
            {
                if (usbdev.RunningMode == (byte)DEVICE_RUNNING_MODE.DRM_APP)
                {
                    return (int)DSW_TYPE.DSW_READY;
                }
                else if (usbdev.RunningMode == (byte)DEVICE_RUNNING_MODE.DRM_BOOT)
                {
                    return (int)DSW_TYPE.DSW_UPDATE;
                }
                else
                {
                    return (int)DSW_TYPE.DSW_UNDEFINED;
                }
            }
            else
            {
                return (int)DSW_TYPE.DSW_DISCONNECTED;
            }
        }
    }
}
