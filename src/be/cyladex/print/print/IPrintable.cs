using be.cyladex.nbtfile.doip;

namespace be.cyladex.print.print
{
    public interface IPrintable
    {
        /// <summary>
        /// Get the nummer of pages, this object requieres to be printend
        /// </summary>
        int RequiredPages { get; }

        /// <summary>
        /// pageNumber picks which of the RequiredPages pages to print.
        /// </summary>
        void Print(PrintElement element, DoipTable tabel, int key, bool Extended, int pageNumber);
    }
}
