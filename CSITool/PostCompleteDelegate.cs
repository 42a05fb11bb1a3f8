/*
 * Declares a callback type that takes a sender and a CSI body string.
 */
using System;

namespace CSITool
{
    public delegate void CSIUploadCompleteDelegate(Object sender, string CSIBody);
}
