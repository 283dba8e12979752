/*
 * Declares user detail operations keyed by a Guid user id: read, save, create, accept terms and
 * delete.
 */
using System;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Abstract
{
    public interface IUserManager
    {
        UserDetailsViewModel GetUserDetails(Guid userId);
        void SaveUserDetails(UserDetailsViewModel userDetails, Guid userId);
        void CreateUserDetails(UserDetailsViewModel userDetails, Guid userId);
        void AcceptTerms(Guid userId);
        void DeleteUser(Guid userId);
    }
}
