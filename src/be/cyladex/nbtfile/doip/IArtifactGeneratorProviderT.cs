using System;
using System.IO;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.doip.interfaces;

namespace be.cyladex.nbtfile.doip
{
    /// <summary>
    /// These delegates take the table along with the data they report.
    /// </summary>
    public delegate void OLED_Duplicates_Read_Handler(System.Collections.Generic.SortedList<string, be.cyladex.oledtable.oledtable.OLEDIcon> duplicates, DoipTable table);
    public delegate void GUI_Button_V1_Read_Handler(int skin, be.cyladex.guitable.guitable.GuiButton gb, DoipTable tabel);
    public delegate void IRDB_Duplicates_Read_Handler(System.Collections.Generic.SortedList<string, be.cyladex.irtable.irtable.SerialBrand> duplicates, DoipTable table);
    
    public delegate void Protected_File_Handler(IPassWordRequester ipass, int i);
}

namespace be.cyladex.nbtfile.interfaces
{
    /// <summary>
    /// Both methods return generators that produce a FileInfo from a T table of the given
    /// interface; T must be cloneable.
    /// </summary>
    public interface IArtifactGeneratorProviderT<T, I> 
        where T : System.ICloneable
        where I : IOpusInterface<T>
    {
        ITableArtifactGeneratorT<FileInfo, T, I> GetArtifactGenerator(I opusInterface);

        ITableArtifactGeneratorT<FileInfo, T, I> GetFileGenerator(I opusInterface);
    }
}
