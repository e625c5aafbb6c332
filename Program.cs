/*
 * Sets up the web API with controllers, an Exercise7Context on SQLite (using the Exercise7
 * connection string) and bearer-token checks that skip issuer and audience. Before serving, the
 * database is created if it is absent.
 */
using System.Text;
using exercise_07.Models;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.EntityFrameworkCore;
using Microsoft.IdentityModel.Tokens;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddControllers();
builder.Services.AddDbContext<Exercise7Context>(options =>
    options.UseSqlite(builder.Configuration.GetConnectionString("Exercise7")));
// Tokens are checked with the same key that UserController.Login signs them with.
builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme)
    .AddJwtBearer(options => options.TokenValidationParameters = new TokenValidationParameters
    {
        ValidateIssuer = false,
        ValidateAudience = false,
        IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(builder.Configuration["JWT:SecureKey"]!))
    });

var app = builder.Build();

using (var scope = app.Services.CreateScope())
{
    // EnsureCreated builds the schema straight from the model, seed rows included, and does
    // nothing when the database already exists.
    scope.ServiceProvider.GetRequiredService<Exercise7Context>().Database.EnsureCreated();
}

// Authentication must come first so that the token's claims are in place before authorization
// decides on each request.
app.UseAuthentication();
app.UseAuthorization();
app.MapControllers();

app.Run();
