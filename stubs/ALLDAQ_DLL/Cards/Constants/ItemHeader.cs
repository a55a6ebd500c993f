// Stand-in for the vendor library's board information item (see Simulation/I2CCards.cs).
namespace ALLDAQ_DLL.Cards.Constants.Structures
{
    /// <summary>
    /// One entry of a card's board information, such as its serial number.
    /// </summary>
    public class ItemHeader
    {
        public ItemHeader(string header, string content)
        {
            Header = header;
            Content = content;
        }

        public string Header { get; }
        public string Content { get; }

        public override string ToString() => $"{Header}: {Content}";
    }
}
