/*
 * Holds one module's network and status details both as text and as byte arrays, plus action
 * flags. Copying this struct copies only the array references, so the copies share the contents of
 * ipaddr, mask, gateway and macaddr.
 */
namespace UDP_SEARCH
{
    public struct UsearchModule
    {
        public string Name;
        public string Alias;
        public string FWver;
        public string str_ipaddr;
        public string str_mask;
        public string str_gateway;
        public string str_macaddr;
        public string sdcard_status;
        public string batt_status;

        public byte[] ipaddr;
        public byte[] mask;
        public byte[] gateway;
        public byte[] macaddr;

        public bool dhcp_en;
        public bool reboot_en;
        public bool factory_en;
        public bool setmac_en;
    }
}
