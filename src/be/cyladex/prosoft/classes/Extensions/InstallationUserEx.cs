/*
 * Maps an InstallationUser to the CloudUserInfo cloud model. It parses the optional tag and card
 * numbers and fills name, email, language and group from the linked user and group when these are
 * present.
 */
using System;
using be.cyladex.nbtfile;
using be.cyladex.prosoft.Classes.cloud.Models;

namespace be.cyladex.prosoft.Classes.Extensions
{
    public static class InstallationUserEx
    {
        public static CloudUserInfo ToCloudUserInfo(this InstallationUser installationUser)   
        {
            // A null or empty string becomes null. Any other text must parse as an unsigned
            // integer, or uint.Parse throws before the IdInProsoft check runs.
            uint? tagNumber = null;
            if(!string.IsNullOrEmpty(installationUser.TagNumber))
                tagNumber = uint.Parse(installationUser.TagNumber);
            uint? cardNumber = null;
            if (!string.IsNullOrEmpty(installationUser.CardNumber))
                cardNumber = uint.Parse(installationUser.CardNumber);

            if (!installationUser.IdInProsoft.HasValue)
                throw new Exception("Incomplete installation user");

            // With a linked User, the name is "FirstName SurName" and email and language come from
            // that user. Without one, the stored Name is used and email and language are empty.
            // With no group, GroupName is empty and GroupId is 1.
            return new CloudUserInfo()
            {
                IdInProsoft = installationUser.IdInProsoft.Value,
                Name = installationUser.User == null ? installationUser.Name : installationUser.User.FirstName+" "+installationUser.User.SurName,
                Email = installationUser.User != null ? installationUser.User.Email : string.Empty,
                Language = installationUser.User != null ? installationUser.User.Language : string.Empty,
                Roles = installationUser.Roles,
                TagNumber = tagNumber,
                CardNumber = cardNumber,
                PortaEnabled = installationUser.PortaEnabled,
                GroupName = installationUser.InstallationGroup != null ? installationUser.InstallationGroup.Name : string.Empty,
                GroupId = installationUser.InstallationGroup != null ?  installationUser.InstallationGroup.IdInProsoft : 1 //if no group assigned, then assign to default group
            };
        }
    }
}
