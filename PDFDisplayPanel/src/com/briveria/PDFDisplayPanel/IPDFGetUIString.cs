/*
 * Looks up the display text for a given string ID.
 */
using System;

namespace com.briveria.PDFDisplayPanel
{
    public interface IPDFGetUIString
    {
        String getString(String ID);
    }
}
