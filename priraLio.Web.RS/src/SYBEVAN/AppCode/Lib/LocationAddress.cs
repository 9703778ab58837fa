// A location's id with its one-line address, as listed by RSSBMCommonFunctions.GetLocationFullAddress.
namespace priraLio.Web.RS.SYBEVAN.AppCode.Lib
{
    public class LocationAddress
    {
        public LocationAddress(int locationId, string street, string city, string state, string zip)
        {
            LocationId = locationId;
            FullAddress = street + ", " + city + ", " + state + " " + zip;
        }

        public int LocationId { get; set; }

        public string FullAddress { get; set; }
    }
}
