/*
 * Turns either a customer contact row or an order contact row into one mutable contact model,
 * copying the shared name, phone and email fields and deriving a main-contact flag. Each source
 * fills a different subset of the other properties.
 */
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models
{
    public class ContactModel
    {
        public ContactModel()
        {
        }

        public ContactModel(Contact contact)
        {
            Id = contact.Id;
            Name = contact.Name;
            Telephone = contact.Telephone;
            Mobile = contact.Mobile;
            Email = contact.Email;
            // The main-contact flag comes from the CustomerContactType enum here. Role, Comment,
            // CustomerName and OrderId keep their defaults.
            IsMainContact = contact.Type == CustomerContactType.MainContact;
        }

        public ContactModel(VOrderContacts orderContact)
        {
            OrderId = orderContact.FR_Ordre;
            Name = orderContact.Name;
            Role = orderContact.Role;
            Telephone = orderContact.Telephone;
            Mobile = orderContact.Mobile;
            Email = orderContact.Email;
            Comment = orderContact.Comment;
            CustomerName = orderContact.CustomerName;
            // Order rows mark the main contact with a raw ContactType of 2. Id is not set and
            // stays 0.
            IsMainContact = orderContact.ContactType == 2;
        }

        public long Id { get; set; }
        public string Name { get; set; }
        public string Telephone { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public bool IsMainContact { get; set; }
        public string Role { get; set; }
        public string Comment { get; set; }
        public string CustomerName { get; set; }
        public int OrderId { get; set; }
    }
}
