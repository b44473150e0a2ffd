/*
 * Carries one cloud user's profile as plain settable properties: identity, contact details,
 * language, role names, optional tag and card numbers, a Porta flag and group membership.
 */
using System.Collections.Generic;

namespace be.cyladex.nbtfile
{
    public class CloudUserInfo
    {
        public int IdInProsoft { get; set; }

        public string Name { get; set; }

        public string Email { get; set; }

        public string Language { get; set; }

        public List<string> Roles { get; set; }

        public uint? TagNumber { get; set; }

        public uint? CardNumber { get; set; }

        public bool PortaEnabled { get; set; }

        public string GroupName { get; set; }

        public int GroupId { get; set; }
    }
}
