/*
 * Replacements for SQLite lower() and upper(), registered by Controller.Start. Each one reads its
 * single argument as UTF-8 text and returns .NET ToLower/ToUpper of it, which uses the current
 * culture.
 */
using SQLitePCL;
using System;

namespace NorbeVio.Dal.Core
{
    public static class CustomSqliteFunctions
    {
        public static void CustomLower(sqlite3_context ctx, object userData, sqlite3_value[] args)
        {
            var str = raw.sqlite3_value_text(args[0]).utf8_to_string();
            // A NULL argument gives SQL NULL, as the built-in functions do.
            if (str == null) { raw.sqlite3_result_null(ctx); return; }
            raw.sqlite3_result_text(ctx, str.ToLower());
        }

        public static void CustomUpper(sqlite3_context ctx, object userData, sqlite3_value[] args)
        {
            var str = raw.sqlite3_value_text(args[0]).utf8_to_string();
            if (str == null) { raw.sqlite3_result_null(ctx); return; }
            raw.sqlite3_result_text(ctx, str.ToUpper());
        }
    }
}
