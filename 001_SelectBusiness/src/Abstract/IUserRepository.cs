/*
 * Declares the storage contract for user details keyed by Guid; it matches IUserManager except
 * that deletion is DeleteUserData.
 */
using System;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Abstract
{
    public interface IUserRepository
    {
        UserDetailsViewModel GetUserDetails(Guid userId);
        void SaveUserDetails(UserDetailsViewModel userDetails, Guid userId);
        void CreateUserDetails(UserDetailsViewModel userDetails, Guid userId);
        void AcceptTerms(Guid userId);
        void DeleteUserData(Guid userId);
    }
}
