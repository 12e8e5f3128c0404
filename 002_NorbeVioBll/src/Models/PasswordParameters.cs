/*
 * Bundles a password string, a title and an async callback that receives an entered string. All
 * three are fixed at construction and only read afterwards.
 */
using System;
using System.Threading.Tasks;

namespace NorbeVio.Bll.Models
{
    public class PasswordParameters
    {
        public string Password { get; }

        public string Title { get; }

        public Func<string, Task> PasswordEntered { get; }

        public PasswordParameters(string password, string title, Func<string, Task> passwordEntered)
        {
            Password = password;
            Title = title;
            PasswordEntered = passwordEntered;
        }
    }
}
